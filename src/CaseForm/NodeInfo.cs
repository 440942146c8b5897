namespace pledit.CaseForm
{
    /// <summary>
    /// 解决方案浏览器中目录、文件节点的信息（ProjectInfo 按路径索引，目前尚无成员被读写）
    /// </summary>
    public class NodeInfo
    {
    }
}
