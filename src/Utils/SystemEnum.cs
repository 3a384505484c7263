namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// 业务结果码（与接口的code一致）
    /// </summary>
    public enum SystemDataCode
    {
        Success = 200,
        Failed = 400,
        Login = 411
    }

    /// <summary>
    /// 同步按钮状态：0空闲 2同步中
    /// </summary>
    public enum SyncNoteStatus
    {
        NoSync = 0,
        Manual = 2
    }

    /// <summary>
    /// 同步动作类型：1增，2改，3删
    /// </summary>
    public enum NoteSyncActionType
    {
        Add = 1,
        Edit = 2
    }

    /// <summary>
    /// 便签完成操作：0默认 1置顶 2置底 3删除
    /// </summary>
    public enum NoteCompleteActionType
    {
        Nothing = 0,
        Top = 1,
        AfterMove = 2,
        JustDelete = 3
    }

    /// <summary>
    /// 团队用户状态：1已加入
    /// </summary>
    public enum UserStateEnum
    {
        Normal = 1
    }
}
