/*
 * Photo mode. It keeps exactly one of three panels active: the panel that brings the others back,
 * the lifting panel or the jumping panel. Back reopens the garage, resets the time scale and
 * closes the dialog.
 */
using DG.Tweening;
using UnityEngine;

public class PhotoDialog : BaseDialog
{
    [SerializeField] private GameObject _showPanelsPanel;
    [SerializeField] private GameObject _liftingPanel;
    [SerializeField] private GameObject _jumpingPanel;

    protected override void OnOpen(params object[] param)
    {        
        base.OnOpen(param);
    }

    public void HidePanels()
    {
        // Only the restore panel stays visible, which hides both control panels.
        _showPanelsPanel.SetActive(true);
        _liftingPanel.SetActive(false);
        _jumpingPanel.SetActive(false);
    }

    public void ShowLifting()
    {
        _showPanelsPanel.SetActive(false);
        _liftingPanel.SetActive(true);
        _jumpingPanel.SetActive(false);
    }

    public void ShowJumping()
    {
        _showPanelsPanel.SetActive(false);
        _liftingPanel.SetActive(false);
        _jumpingPanel.SetActive(true);
    }

	public override void BackButtonActions ()
	{
		_dialogManager.Open<GarageSelectCarDialog> ();
		// Time is set back to normal speed before leaving photo mode.
		Time.timeScale = 1;
		Close ();

	}
}
