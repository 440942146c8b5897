using WeifenLuo.WinFormsUI.Docking;

namespace pledit.CaseForm
{
    /// <summary>
    /// 工具箱停靠面板。ProjectInfo.toolbox 保存它的引用；目前没有代码创建或显示它。
    /// </summary>
    public class ToolboxForm : DockContent
    {
    }
}
