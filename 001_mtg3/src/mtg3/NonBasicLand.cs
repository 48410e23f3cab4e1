namespace mtg3
{
    /// <summary>
    /// Empty type with no base class and no members.
    /// </summary>
    public class NonBasicLand
    {
        public NonBasicLand ()
        {
        }
    }
}
