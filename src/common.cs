namespace Guodao
{
    /// <summary>
    /// Small shared checks.
    /// </summary>
    public class common
    {
        /// <summary>
        /// True for null and for a value whose text is empty.
        /// </summary>
        public static bool IsEmpty(object value)
        {
            return value == null || value.ToString() == "";
        }
    }
}
