using UnityEngine;

/// <summary>
/// 把程序运行起来
/// 这是一个程序的入口
/// </summary>
public class GameRoot : MonoBehaviour
{
    /// <summary>
    /// Empty; the start panel is pushed in Start instead.
    /// </summary>
    public GameRoot()
    {

    }	

	// Use this for initialization
	void Start ()
    {
        //把开始界面放进去
        UIManager.Instance.PushPanel(UIPanelType.Panel_Start);	
	}
}
