/*
 * Execute hands its parameter unchanged to the stored action; since CanExecute is fixed,
 * CanExecuteChanged keeps no handlers. A null action is stored as given, and Execute then throws
 * NullReferenceException.
 */
using System;
using System.Windows.Input;

namespace VelsaRo.GuiPart.ViewModels.Helpers
{
    /// <summary>
    /// Command that runs the given action; it can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
