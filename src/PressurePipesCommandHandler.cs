/*
 * A command object that forwards a ribbon button's CommandParameter string to
 * LayoutData.CurrentData.ExcuteCommand. One instance, created on first access, is shared through
 * CommandHandler. CanExecute always returns true, and CanExecuteChanged is raised after each
 * execution.
 */
using Autodesk.Civil.AeccUiMgd.PressurePipes;
using Autodesk.Windows;
using System;
using System.Windows.Input;

namespace Autodesk.Civil.UIWindows
{
    internal class PressurePipesCommandHandler : ICommand
    {
        private static PressurePipesCommandHandler m_CommandHandler;
        public event EventHandler CanExecuteChanged;

        public static ICommand CommandHandler
        {
            get
            {
                // The instance is created on first read and reused on every later read.
                if (m_CommandHandler == null)
                {
                    m_CommandHandler = new PressurePipesCommandHandler();
                }
                return m_CommandHandler;
            }
        }

        public PressurePipesCommandHandler()
        {

        }

        public bool CanExecute(object parameter) //Required by ICommand
        {
            return true;
        }

        public void Execute(object parameter)
        {
            RibbonButton ribbonButton = parameter as RibbonButton;
            // The button's CommandParameter is passed on as a string; a value that is not a string
            // becomes null.
            LayoutData.CurrentData.ExcuteCommand(ribbonButton.CommandParameter as string);

            // Listeners that re-query after this event still get true from CanExecute.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }
    }
}
