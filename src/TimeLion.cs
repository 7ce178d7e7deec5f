namespace MediaResCommon.Model.History
{
    /// <summary>
    /// An entry of the history stack that Runtime keeps; nothing here reads a member of it yet.
    /// </summary>
    public class TimeLion
    {
    }
}
