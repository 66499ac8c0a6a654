using UnityEngine;

/// <summary>
/// 给每一个Panel提供多种方法
/// </summary>
public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// All hooks are empty virtuals; subclasses override only the stages they need.
    /// </summary>
    public BasePanel()
    {

    }

    /// <summary>
    /// 界面被记录或者显示的时候
    /// </summary>
    public virtual void OnEnter()
    {

    }

    /// <summary>
    /// 界面暂停时候（即压入界面栈时候）
    /// </summary>
    public virtual void OnPause()
    {

    }

    /// <summary>
    /// 界面重新显示的时候
    /// </summary>
    public virtual void OnResume()
    {

    }

    /// <summary>
    /// 界面消失的时候
    /// </summary>
    public virtual void OnExit()
    {

    }
}
