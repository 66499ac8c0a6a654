/*
 * Loss screen pushed by the second and fourth levels: both buttons pop this panel and the level
 * beneath it, then either flag a restart or re-enter the start panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Panel_Lost2 : BasePanel {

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
