/*
 * A panel that pops itself on Close and destroys its object when exited.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Panel_SheHuiRen : BasePanel {

    public override void OnExit()
    {
        Destroy(this.gameObject);
    }

    public void Close()
    {
        UIManager.Instance.PopPanel();
    }
}
