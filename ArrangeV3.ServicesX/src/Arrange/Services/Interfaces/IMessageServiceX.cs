using System;
using System.Threading.Tasks;

namespace Arrange.Services.Interfaces
{
    /// <summary>
    /// Toasts and message boxes shown to the user.
    /// </summary>
    public interface IMessageServiceX
    {
        void ShowLongToast(string content, string caption = null);
        void ShowShortToast(string content, string caption = null);
        Task ShowMessageAsync(string text, string caption);
        Task ShowYesNoMessageAsync(string text, string caption, Action yesAction, Action noAction = null);
    }
}
