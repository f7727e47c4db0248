/*
 * Declares the pair of calls that show and hide a busy indicator.
 */
namespace OLDBLib.Shared.UI
{
    public interface IProgress
    {
        void ShowProgress();

        void HideProgress();
    }
}
