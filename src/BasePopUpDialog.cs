/// <summary>
/// Base of the dialogs shown as a window over the current screen.
/// </summary>
public abstract class BasePopUpDialog : BaseDialog
{
}
