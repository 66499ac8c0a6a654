/*
 * Keeps a stack of UI panels. The first read of Instance loads a JSON asset that maps each panel
 * type to a prefab path. GetPanel makes a type's prefab under the object named Canvas the first
 * time it is needed and reuses it after that. PushPanel pauses the current top, then enters and
 * pushes the new panel; PopPanel exits the top and resumes the one beneath it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI管理类：读取面板路径，实例化面板，管理面板栈
/// </summary>
public class UIManager
{
    private static UIManager _instance;

    /// <summary>
    /// One UIManager for the program, made on first use.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UIManager();
            }
            return _instance;
        }
    }

    private Transform canvasTransform;
    private Dictionary<UIPanelType, string> panelPathDict;      //面板类型对应的预制体路径
    private Dictionary<UIPanelType, BasePanel> panelDict;       //已经实例化的面板
    private Stack<BasePanel> panelStack;                        //面板栈

    private UIManager()
    {
        panelDict = new Dictionary<UIPanelType, BasePanel>();
        panelStack = new Stack<BasePanel>();
        // This runs in the constructor, so the UIPanelType text asset must load on the first read
        // of Instance. Without that asset, ta is null and ta.text throws.
        ParseUIPanelTypeJson();
    }

    /// <summary>
    /// 把某个界面入栈，把某个界面显示在界面上
    /// </summary>
    public void PushPanel(UIPanelType panelType)
    {
        //判断一下栈里面是否有界面
        if (panelStack.Count > 0)
        {
            // Pausing the old top before the new panel enters means only the newest panel takes
            // input.
            panelStack.Peek().OnPause();
        }

        BasePanel panel = GetPanel(panelType);
        panel.OnEnter();
        panelStack.Push(panel);
    }

    /// <summary>
    /// 出栈，把界面从界面上移除；栈为空时什么也不做
    /// </summary>
    public void PopPanel()
    {
        if (panelStack.Count <= 0) return;

        BasePanel topPanel = panelStack.Pop();
        topPanel.OnExit();

        // Popping the last panel leaves nothing to resume.
        if (panelStack.Count <= 0) return;
        panelStack.Peek().OnResume();
    }

    /// <summary>
    /// 根据面板类型得到实例化的面板。A panel that its own OnExit destroyed compares equal to null
    /// and is instantiated anew.
    /// </summary>
    private BasePanel GetPanel(UIPanelType panelType)
    {
        BasePanel panel = panelDict.TryGet(panelType);

        if (panel == null)
        {
            if (canvasTransform == null)
            {
                canvasTransform = GameObject.Find("Canvas").transform;
            }
            string path = panelPathDict.TryGet(panelType);
            GameObject instPanel = GameObject.Instantiate(Resources.Load<GameObject>(path), canvasTransform);
            panel = instPanel.GetComponent<BasePanel>();
            // The indexer, not Add, is used so that the entry of a destroyed panel is replaced by
            // its new copy.
            panelDict[panelType] = panel;
        }
        return panel;
    }

    [Serializable]
    class UIPanelTypeJson
    {
        public List<UIPanelInfo> infoList;
    }

    /// <summary>
    /// 解析Resources里的UIPanelType.json，得到每个面板的路径
    /// </summary>
    private void ParseUIPanelTypeJson()
    {
        panelPathDict = new Dictionary<UIPanelType, string>();

        TextAsset ta = Resources.Load<TextAsset>("UIPanelType");
        UIPanelTypeJson jsonObject = JsonUtility.FromJson<UIPanelTypeJson>(ta.text);

        foreach (UIPanelInfo info in jsonObject.infoList)
        {
            // A panel type listed twice in the JSON makes Add throw.
            panelPathDict.Add(info.panelType, info.path);
        }
    }
}
