/*
 * Loss screen with two exits: both pop two panels, this one and the level that pushed it, and then
 * either set Panel_Start.isRestartGame or call Panel_Start.OnEnter directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Panel_Lost : BasePanel {

    public override void OnExit()
    {
        Destroy(this.gameObject);
    }

    public void Restart()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PopPanel();
        Panel_Start.isRestartGame = true;
    }

    public void BackHome()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PopPanel();
        FindObjectOfType<Panel_Start>().OnEnter();
    }
}
