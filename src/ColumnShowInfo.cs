namespace MediaResCatcher2018.model
{
    /// <summary>
    /// How a list column is shown, as Runtime keeps it; nothing here reads a member of it yet.
    /// </summary>
    public class ColumnShowInfo
    {
    }
}
