/*
 * Drives a three-step item import: the choose screen picks an item type, the edit screen holds the
 * item rows, and the fix screen saves them. The continue button picks the next step from whichever
 * page is active. setActivePage collapses that page before showing the next. Rows, duplicate lists
 * and column flags live in the shared SetUpTasksWPFViewModel singleton, so both finishing and
 * cancelling clear them there and return to the choose screen with this control collapsed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using SetUp.ViewModel;
using SetUp.Utils;
using System.Windows.Automation;
using SetUp.Windows.ImportItems;
using SetUp.Commands;

namespace SetUp.Windows
{
    public partial class SetUpItems : UserControl
    {
        /// <summary>
        /// Values start at 1, so SERV_BTN is 1, NONINV_BTN 2 and INVBTN 3.
        /// </summary>
        public enum ChosenRadioButton
        {
            SERV_BTN = 1,
            NONINV_BTN,
            INVBTN
        }


        public enum ActivePage
        {
            IMPORT_MAIN_SCREEN = 1,
            EDIT_ITEMS_SCREEN,
            FIX_ITEMS_SCREEN,
        }

        /// <summary>
        /// Null until the constructor's first setActivePage call. continueButton_Click compares
        /// against it to know which step is showing.
        /// </summary>
        private UserControl currentActivePage;
        private ProxyToQB m_proxyToQB;

        public SetUpItems()
        {
            InitializeComponent();
            m_proxyToQB = new ProxyToQB();
            chooseItemsScreen.SetUpItemsScreen = this;
            editItemsScreen.SetUpItemsScreen = this;
            fixItemsScreen.SetUpItemsScreen = this;
            // Because currentActivePage is still null, nothing is collapsed here and only the
            // choose screen becomes visible.
            setActivePage(ActivePage.IMPORT_MAIN_SCREEN);
        }

        public void setActivePage(ActivePage activepage)
        {
            if (currentActivePage != null)
            {
                currentActivePage.Visibility = Visibility.Collapsed;
            }
            if (activepage == ActivePage.EDIT_ITEMS_SCREEN)
            {
                // The edit page also collapses the choose screen explicitly, and focus moves to
                // its first cell only after the page is visible.
                editItemsScreen.Visibility = Visibility.Visible;
                chooseItemsScreen.Visibility = Visibility.Collapsed;
                currentActivePage = editItemsScreen;
                editItemsScreen.SetFocusToFirstCell();
            }
            else if (activepage == ActivePage.IMPORT_MAIN_SCREEN)
            {
                chooseItemsScreen.Visibility = Visibility.Visible;
                currentActivePage = chooseItemsScreen;
            }
            else if (activepage == ActivePage.FIX_ITEMS_SCREEN)
            {
                fixItemsScreen.Visibility = Visibility.Visible;
                editItemsScreen.Visibility = Visibility.Collapsed;
                currentActivePage = fixItemsScreen;
            }
        }

        private void continueButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.currentActivePage == this.chooseItemsScreen)
            {
                // From the choose screen, ten blank rows are added and the columns are fitted to
                // the chosen type before the edit screen opens with the checkbox column hidden.
                addEmptyItems();
                HideShowGridColumnsUpdateText();
                SetUpTasksWPFViewModel.Instance.ShowItemCheckBoxColumn = false;
                setActivePage(ActivePage.EDIT_ITEMS_SCREEN);
            }
            else if (this.currentActivePage == this.editItemsScreen)
            {
                // Duplicates are resolved before the fix screen opens with the checkbox column
                // shown.
                this.editItemsScreen.resolveItemDuplicates();
                SetUpTasksWPFViewModel.Instance.ShowItemCheckBoxColumn = true;
                setActivePage(ActivePage.FIX_ITEMS_SCREEN);
            }
            else if (this.currentActivePage == this.fixItemsScreen)
            {

                // On the last step the rows are saved with the type chosen on the first screen and
                // the shared lists are emptied. The control is then reset, so the next opening
                // starts at the choose screen with ten blank rows.
                ChosenRadioButton chosen = chooseItemsScreen.SelectedType();
                this.fixItemsScreen.saveQBItems(chosen);
                SetUpTasksWPFViewModel.Instance.clearNameListOfItemsDictionary();
                SetUpTasksWPFViewModel.Instance.DuplicateItemsFromSource.Clear();
                SetUpTasksWPFViewModel.Instance.DuplicateItemsFromQB.Clear();
                this.Visibility = Visibility.Collapsed;
                addEmptyItems();
                setActivePage(ActivePage.IMPORT_MAIN_SCREEN);
            }
        }

        private void HideShowGridColumnsUpdateText()
        {
            // INVBTN shows both extra columns and NONINV_BTN only the non-service column, both
            // with the product texts. Any other choice shows neither column and switches to the
            // service texts.
            if (chooseItemsScreen.SelectedType() == ChosenRadioButton.INVBTN)
            {
                SetUpTasksWPFViewModel.Instance.ShowInvOnlyColumn=true;
                SetUpTasksWPFViewModel.Instance.ShowNonServColumn=true;
                editItemsScreen.AddItemTextprod.Visibility = Visibility.Visible;
                editItemsScreen.InstruProd.Visibility = Visibility.Visible;
                editItemsScreen.AddItemTextServ.Visibility = Visibility.Collapsed;
                editItemsScreen.InstruServ.Visibility = Visibility.Collapsed;
            }
            else if (chooseItemsScreen.SelectedType() == ChosenRadioButton.NONINV_BTN)
            {
                SetUpTasksWPFViewModel.Instance.ShowInvOnlyColumn = false;
                SetUpTasksWPFViewModel.Instance.ShowNonServColumn = true;
                editItemsScreen.AddItemTextprod.Visibility = Visibility.Visible;
                editItemsScreen.InstruProd.Visibility = Visibility.Visible;
                editItemsScreen.AddItemTextServ.Visibility = Visibility.Collapsed;
                editItemsScreen.InstruServ.Visibility = Visibility.Collapsed;
            }
            else
            {
                editItemsScreen.AddItemTextprod.Visibility = Visibility.Collapsed;
                editItemsScreen.InstruProd.Visibility = Visibility.Collapsed;
                editItemsScreen.AddItemTextServ.Visibility = Visibility.Visible;
                editItemsScreen.InstruServ.Visibility = Visibility.Visible;
                SetUpTasksWPFViewModel.Instance.ShowInvOnlyColumn = false;
                SetUpTasksWPFViewModel.Instance.ShowNonServColumn = false;
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            m_proxyToQB.TrackFormObjEvent(Constants.TrackingCode.AddItemsCancel);
            this.Visibility = Visibility.Collapsed;
            SetUpTasksWPFViewModel.Instance.clearNameListOfItemsDictionary();
            // Unlike finishing, cancelling leaves Items empty instead of refilling it with blank
            // rows.
            SetUpTasksWPFViewModel.Instance.Items.Clear();
            SetUp.ViewModel.SetUpTasksWPFViewModel.Instance.DuplicateItemsFromSource.Clear();
            SetUp.ViewModel.SetUpTasksWPFViewModel.Instance.DuplicateItemsFromQB.Clear();
            setActivePage(ActivePage.IMPORT_MAIN_SCREEN);
        }
        private void addEmptyItems()
        {
            // Clearing first means the grid holds exactly ten new Item rows after every call.
            SetUpTasksWPFViewModel.Instance.Items.Clear();
            for (int i = 0; i < 10; i++)
            {
                Item item = new Item();
                SetUpTasksWPFViewModel.Instance.Items.Add(item);
            }
        }
    }
}
