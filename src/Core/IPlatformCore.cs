namespace VelsaRo.Core
{
    /// <summary>
    /// The platform the core runs on.
    /// </summary>
    public interface IPlatformCore
    {
    }
}
