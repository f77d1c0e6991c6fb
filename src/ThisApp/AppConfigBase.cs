namespace LanvoRo.ThisApp
{
    public abstract class AppConfigBase
    {
        /// <summary>The add-in's name, which names its settings folder.</summary>
        public string AppName { get; protected set; }
    }
}
