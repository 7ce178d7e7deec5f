namespace MediaResCommon.Model
{
    /// <summary>
    /// The signed-in user that Runtime keeps; nothing here reads a member of it yet.
    /// </summary>
    public class GDUser
    {
    }
}
