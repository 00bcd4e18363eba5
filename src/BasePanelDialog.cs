/// <summary>
/// Base of the dialogs shown as a panel beside the others (the HUD, the tuning details).
/// </summary>
public abstract class BasePanelDialog : BaseDialog
{
}
