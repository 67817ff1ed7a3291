namespace CityClock
{
    /// <summary>
    /// Tells a page whether the app has just been launched rather than reactivated.
    /// </summary>
    public static class StateUtilities
    {
        public static bool IsLaunching { get; set; }
    }
}
