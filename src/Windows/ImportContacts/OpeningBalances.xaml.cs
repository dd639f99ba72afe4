/*
 * Handles a window where imported contacts are marked as vendor, customer, employee or none, then
 * sorted between the view model's Contacts list and its DuplicateContactsFromSource list. Continue
 * runs resolveCustomers and then resolveDuplicates, both keyed on NameListOfContactsDictionary,
 * which holds a list of contacts per name. The first pass moves contacts whose name is unique out
 * of the duplicate list, and the second moves each group sharing a name into it. Both lists belong
 * to the SetUpTasksWPFViewModel singleton. Both passes do nothing unless the window is visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml.Serialization;
using SetUp.Controls;
using SetUp.Utils;
using SetUp.ViewModel;
using Application = System.Windows.Application;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridTemplateColumn = System.Windows.Controls.DataGridTemplateColumn;
using Label = System.Windows.Controls.Label;
using Timer = System.Timers.Timer;

namespace SetUp.Windows.ImportContacts
{
  /// <summary>
  /// Interaction logic for OpeningBalances.xaml
  /// </summary>
  public partial class OpeningBalances : Window
  {
    #region Constructors

    public OpeningBalances()
    {
      InitializeComponent();
    }

    #endregion

    #region Methods

    private void SelectAllButton_Click(object sender, RoutedEventArgs e)
    {
      // The button's DataContext is the row's label string; any label other than Vendor, Customer
      // or Employee sets NoneType on every contact.
      var buttonRow = (string)((Button)sender).DataContext;
      ObservableCollection<Contact> contacts = SetUpTasksWPFViewModel.Instance.Contacts;
      foreach (Contact item in contacts)
      {
        if (buttonRow == "Vendor")
          item.IsVendor = true;
        else if (buttonRow == "Customer")
          item.IsCustomer = true;
        else if (buttonRow == "Employee")
          item.IsEmployee = true;
        else
          item.NoneType = true;
      }
      e.Handled = true; //to stop row selection if I make rows selectable
    }

    private void RadioButton_Click(object sender, RoutedEventArgs e)
    {
      RadioButton rb = sender as RadioButton;
      // Walks up the visual tree from the clicked button to the grid row that holds it, so that
      // row can be made the selected one.
      var row = SetUp.Utils.WPFVisualTreeHelper.FindVisualParent<DataGridRow>(rb);
      int rowNumber = row.GetIndex();
      int selectedIndex = dataGridContacts.SelectedIndex;
      if (rowNumber != selectedIndex)
      {
        row.IsSelected = true;
        // ContainerFromIndex gives null when that row has no generated container, hence the check
        // before deselecting it.
        DataGridRow previousSelectedRow = (DataGridRow)dataGridContacts.ItemContainerGenerator.ContainerFromIndex(selectedIndex);
        if (previousSelectedRow != null)
          previousSelectedRow.IsSelected = false;
      }
      int rowSelectedCount = 0;
      ObservableCollection<Contact> contacts = SetUpTasksWPFViewModel.Instance.Contacts;
      foreach (Contact item in contacts)
      {
        if (!item.NoneType)
          rowSelectedCount++;
      }
      // Counts contacts whose NoneType is false; for example 3 such contacts give "3 contacts
      // selected".
      string footerText = rowSelectedCount.ToString() + " contacts selected";
    }

    private void continueButton_Click(object sender, RoutedEventArgs e)
    {   
      // Order matters: names that are unique leave the duplicate list first, then names shared by
      // several contacts are pulled out of Contacts into it.
      resolveCustomers();
      resolveDuplicates();
      Close();
    }

    private void cancelButton_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }

    private void resolveCustomers()
    {
      if (this.Visibility==Visibility.Visible && SetUpTasksWPFViewModel.Instance.DuplicateContactsFromSource.Count > 0)
      {
        ContactList contactList = new ContactList();
        ObservableCollection<Contact> AllContacts = SetUpTasksWPFViewModel.Instance.DuplicateContactsFromSource;
        // Loops over a ToArray snapshot so items can be removed from the live collection inside
        // the loop.
        foreach (Contact item in AllContacts.ToArray())
        {
          if (item != null && item.Name != null)
          {
            // A contact moves when its name has no entry or an entry of at most one contact; it
            // leaves the duplicate list either way but is added to Contacts only when NoneType is
            // false.
            if (
                  (SetUpTasksWPFViewModel.Instance.NameListOfContactsDictionary.ContainsKey(item.Name) &&
                   SetUpTasksWPFViewModel.Instance.NameListOfContactsDictionary[item.Name].Count <= 1) ||
                  !SetUpTasksWPFViewModel.Instance.NameListOfContactsDictionary.ContainsKey(item.Name)
              )
            {
              AllContacts.Remove(item);
              if (!item.NoneType)
                SetUpTasksWPFViewModel.Instance.Contacts.Add(item);
            }
          }
        }
      }
    }

    private void resolveDuplicates()
    {
      if (this.Visibility==Visibility.Visible && SetUpTasksWPFViewModel.Instance.Contacts.Count > 0)
      {
        ContactList contactList = new ContactList();
        ObservableCollection<Contact> AllContacts = SetUpTasksWPFViewModel.Instance.Contacts;
        ObservableCollection<Contact> AllDuplicateContacts = SetUpTasksWPFViewModel.Instance.DuplicateContactsFromSource;
        // Example: with A1, A2 under name A (two contacts) and B under name B (one), A1 sends both
        // A1 and A2 to DuplicateContactsFromSource and out of Contacts, A2 is then skipped, and
        // only B stays.
        foreach (Contact item in AllContacts.ToArray())
        {
          if (item.NoneType)
            AllContacts.Remove(item);
          // A member already moved with its group is no longer in Contacts and is skipped.
          else if (item != null && item.Name!=null && AllContacts.Contains(item))
          {
            if (SetUpTasksWPFViewModel.Instance.NameListOfContactsDictionary.ContainsKey(item.Name) &&
                SetUpTasksWPFViewModel.Instance.NameListOfContactsDictionary[item.Name].Count > 1)
            {
              Contact[] duplicateContacts = SetUpTasksWPFViewModel.Instance.NameListOfContactsDictionary[item.Name].ToArray();
              foreach (Contact duplicateContact in duplicateContacts)
              {
                AllDuplicateContacts.Add(duplicateContact);
                AllContacts.Remove(duplicateContact);
              }         
            }
          }
        }
      }
    }

    private void closeButton_MouseDown(object sender, MouseButtonEventArgs e)
    {
      // Marking the press handled keeps it from bubbling on to the window's drag handler after
      // Close.
      e.Handled = true;
      Close();
    }

    private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // DragMove needs the left button held down, which is why it sits in this handler; it lets
      // the window be dragged from any unhandled press.
      this.DragMove();
    }
   
    #endregion
  }
}
