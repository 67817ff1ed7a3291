/*
 * Exposes one static AppResources instance, created once, so markup can bind to its strings
 * through any LocalizedStrings object.
 */
using CityClock.Properties;


namespace CityClock {
    /// <summary>
    /// Provides access to string resources.
    /// </summary>
    public class LocalizedStrings {
        public LocalizedStrings() { }

        private static AppResources appResources = new AppResources();

        public static AppResources AppResources {
            get {
                return appResources;
            }
        }
    }
}
