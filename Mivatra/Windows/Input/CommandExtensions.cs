/*
 * Helpers that call WPF ICommand members with a null parameter and run a command only when it
 * allows execution.
 */
using System.Windows.Input;

namespace Mivatra.Windows.Input
{
    public static class CommandExtensions
    {
        public static bool CanExecute(this ICommand command)
        {
            return command.CanExecute(null);
        }

        public static void RaiseCanExecuteChanged(this ICommand command)
        {
            // RelayCommandBase raises its own CanExecuteChanged event. Any other command falls
            // back to CommandManager, which asks WPF to re-query every command.
            if (command is RelayCommandBase relayCommand)
                relayCommand.RaiseCanExecuteChanged();
            else
                CommandManager.InvalidateRequerySuggested();
        }

        public static void Execute(this ICommand command)
        {
            // Does nothing, without reporting it, when the command cannot execute.
            if (command.CanExecute(null))
                command.Execute(null);
        }

        public static bool TryExecute(this ICommand command)
        {
            return command.TryExecute(null);
        }

        /// <summary>
        /// Returns whether the command actually ran, so callers can tell a refused command from a
        /// completed one.
        /// </summary>
        public static bool TryExecute(this ICommand command, object parameter)
        {
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
                return true;
            }

            return false;
        }
    }
}
