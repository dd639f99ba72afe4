/*
 * Shows counts of resolved and unresolved items, opens the duplicate-fixing windows, and sends the
 * final item list to QuickBooks. Each fix button opens a DuplicateItems window bound to one of the
 * view model's duplicate lists, then refreshes the counts. saveQBItems serializes the view model's
 * Items to XML and passes it with the chosen item type to ProxyToQB.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SetUp.Controls;
using System.Windows.Data;
using SetUp.Utils;
using SetUp.ViewModel;
using Binding=System.Windows.Data.Binding;
using DataGrid=System.Windows.Controls.DataGrid;
using DataGridColumn=System.Windows.Controls.DataGridColumn;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Linq;
using System.Text;

namespace SetUp.Windows.ImportItems
{
    /// <summary>
    /// Interaction logic for FixItemsScreen.xaml
    /// </summary>
    public partial class FixItemsScreen : UserControl
    {
        private SetUpItems mainItemsScreen;

        #region Properties
        public SetUpItems SetUpItemsScreen
        {
            set
            {
                this.mainItemsScreen = value;
            }
        }
        #endregion
      
      #region constructors

      public FixItemsScreen()
        {
            InitializeComponent();
        }
        #endregion

        #region Events

        public void saveQBItems(SetUpItems.ChosenRadioButton rbType)
        {
          if (this.Visibility==Visibility.Visible)
          {
            // Nothing is sent when the screen is hidden or there are no items.
            int itemCount = ViewModel.SetUpTasksWPFViewModel.Instance.Items.Count;
            if (itemCount > 0)
            {              
              ItemList tmpList = new ItemList();
              tmpList.AllItems = ViewModel.SetUpTasksWPFViewModel.Instance.Items.ToArray();
              string itemstring = null;
              MemoryStream itemStream = new MemoryStream();
              XmlSerializer x = new XmlSerializer(typeof(ItemList));
              XmlTextWriter itemXtw = new XmlTextWriter(itemStream, Encoding.UTF8);
              // The XmlSerializer writes the whole ItemList as UTF-8 bytes into the memory stream,
              // which are then turned back into a string.
              x.Serialize(itemXtw, tmpList);
              itemStream = (MemoryStream)itemXtw.BaseStream;
              itemstring = UTF8ByteArrayToString(itemStream.ToArray());
              // Keeps the text from the first "<Items" onward, which drops the XML declaration and
              // any byte order mark written ahead of it.
              int itemCharIndex = itemstring.IndexOf("<Items");

              itemstring = itemstring.Substring(itemCharIndex);
              ProxyToQB proxy = new ProxyToQB();
              // The enum value is sent as its integer; RaiseLoadData then asks the view model to
              // load its data again.
              proxy.SaveQBItems(itemstring, (int)rbType);
              ViewModel.SetUpTasksWPFViewModel.Instance.RaiseLoadData();
            }
          }
        }
        #endregion

        static string UTF8ByteArrayToString(byte[] characters)
        {

          UTF8Encoding encoding = new UTF8Encoding();

          string constructedString = encoding.GetString(characters);

          return (constructedString);
        }

    // event handler of fix items button with source name duplicates
    private void FixItemsSourceDuplicates_Click(object sender, RoutedEventArgs e)
        {
            DuplicateItems ItemsScreen = new DuplicateItems();

            ItemsScreen.DuplicateItemType = DuplicateTypeItem.FromSource;
            // The window's DataContext follows the view model's DuplicateItemsFromSource property,
            // so the dialog edits that list directly.
            Binding bind = new Binding("DuplicateItemsFromSource");
            bind.Source = ViewModel.SetUpTasksWPFViewModel.Instance;
            ItemsScreen.SetBinding(DataContextProperty, bind);

            SetupWindow.Instance.showModalDialog(ItemsScreen);
            // Counts are refreshed once showModalDialog returns, picking up items the dialog
            // moved.
            ModifyStatusText();
        }

    // event handler of fix items button with QB name duplicates
    private void FixItemsQBDuplicates_Click(object sender, RoutedEventArgs e)
        {
            DuplicateItems ItemsScreen = new DuplicateItems();
            ItemsScreen.DuplicateItemType = DuplicateTypeItem.FromQB;
            Binding bind = new Binding("DuplicateItemsFromQB");
            bind.Source = ViewModel.SetUpTasksWPFViewModel.Instance;
            ItemsScreen.SetBinding(DataContextProperty, bind);

            SetupWindow.Instance.showModalDialog(ItemsScreen);
            ModifyStatusText();
        }

    private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Fires on both show and hide, so the labels are current each time the screen appears.
            ModifyStatusText();
        }

    private void ModifyStatusText()
        {
            ResolvedItems.Content = ViewModel.SetUpTasksWPFViewModel.Instance.Items.Count;
            TotalunresolvedItems.Content = ViewModel.SetUpTasksWPFViewModel.Instance.TotalUnresolvedItems;
            // For example 4 duplicates give "4 items are duplicates".
            UnresolvedFromSource.Content = ViewModel.SetUpTasksWPFViewModel.Instance.DuplicateItemsFromSource.Count + " items are duplicates";

    UnresolvedFromQB.Content = ViewModel.SetUpTasksWPFViewModel.Instance.DuplicateItemsFromQB.Count + " items already exist in QuickBooks";
        }

    }
}
