/*
 * Wraps an action and an optional predicate as a WPF ICommand, so bindings can run the action with
 * the command parameter.
 */
using System;
using System.Windows.Input;

namespace ZaltaRex.Classes
{
    public class RelayCommand : ICommand
    {
        private Action<object> _execute;
        private Func<object, bool> _canExecute;

        public event EventHandler CanExecuteChanged
        {
            // WPF re-queries CanExecute on CommandManager.RequerySuggested, so there is no method
            // here to raise the event by hand.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate, the command can always execute.
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
