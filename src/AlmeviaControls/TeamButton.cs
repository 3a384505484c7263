namespace ALMEVIA.PC.AlmeviaControls
{
    /// <summary>
    /// 团队按钮，与分类按钮一样伸收缩
    /// </summary>
    public class TeamButton : ClassButton
    {
    }
}
