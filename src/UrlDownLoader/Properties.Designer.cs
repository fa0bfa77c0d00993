namespace UrlDownLoader
{
    public static class Properties
    {
        [global::System.Serializable]
        public class Settings : global::System.Configuration.ApplicationSettingsBase
        {
            public Settings() { }

            [global::System.Configuration.UserScopedSettingAttribute]
            public string LastPathConfig
            {
                set
                {
                    this["LastPathConfig"] = value;
                }
            }
        }
    }
}
