/*
 * Event data that carries one CommandKind value, set in the constructor and readable only through
 * Command.
 */
using System;

namespace SetUp.Commands
{
    public class ExecutedCommandEventArgs : EventArgs
    {
        CommandKind _Kind;
        public ExecutedCommandEventArgs(CommandKind command):base()
        {
            _Kind = command;
        }

        public CommandKind Command
        {
            get
            {
                return this._Kind;
            }
        }
    }
}
