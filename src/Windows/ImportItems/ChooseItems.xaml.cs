/*
 * Lets the user pick the kind of item to add with three radio buttons and reports the choice to
 * the SetUpItems screen that hosts it. SelectedType logs a tracking event through ProxyToQB and
 * returns the matching enum value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SetUp.Utils;

namespace SetUp.Windows.ImportItems
{
  /// <summary>
  /// Interaction logic for ChooseItems.xaml
  /// </summary>
  public partial class ChooseItems : UserControl
  {
    #region members

    private SetUpItems mainItemsScreen;
    private Button continueButton;
    ProxyToQB m_proxyToQB;
    #endregion

    #region properties

    public SetUpItems SetUpItemsScreen
    {
      set
      {
        this.mainItemsScreen = value;
        // The setter reads the host's continueButton straight away, so the host passed in must not
        // be null.
        continueButton = mainItemsScreen.continueButton;
      }
    }

    #endregion

    #region Constructors

    public ChooseItems()
    {
      m_proxyToQB = new ProxyToQB();
      InitializeComponent();
    }
    #endregion

    public SetUpItems.ChosenRadioButton SelectedType()
    {
      SetUpItems.ChosenRadioButton itemType = SetUpItems.ChosenRadioButton.SERV_BTN;
      if (this.serviceButton.IsChecked == true)
      {
        m_proxyToQB.TrackFormObjEvent(Constants.TrackingCode.AddItemsService);
        itemType = SetUpItems.ChosenRadioButton.SERV_BTN;
      }
      else if (this.nonInvButton.IsChecked == true)
      {
        m_proxyToQB.TrackFormObjEvent(Constants.TrackingCode.AddItemsNonInventoryPart);
        itemType = SetUpItems.ChosenRadioButton.NONINV_BTN;
      }
      else
      {
        // When neither service nor non-inventory is checked, inventory is the answer; IsChecked is
        // a nullable bool, so an unset button counts as not checked. Each call logs one tracking
        // event.
        m_proxyToQB.TrackFormObjEvent(Constants.TrackingCode.AddItemsInventory);
        itemType = SetUpItems.ChosenRadioButton.INVBTN;
      }
      return itemType;
    }

  }
}
