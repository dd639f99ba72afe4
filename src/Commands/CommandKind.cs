/*
 * Lists ten command kinds, numbered zero to nine in declaration order, so reordering members
 * changes their values.
 */
using System.Windows;

namespace SetUp.Commands
{
    public enum CommandKind
    {
        SetUpLandingPage,
        Display,
        ExecuteQBCommand,
        RapidDataEntry,
        Invoice,
        Checks,
        ContactsImporter,
        Bill,
        AddBankAccount,
        Expenses
    }
}
