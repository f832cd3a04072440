namespace Bowser.Core
{
    /// <summary>
    /// Game logic that is started once and ended when its scene goes away.
    /// </summary>
    public interface ILogicLifecycle<T>
    {
        T Start();
        void End();
    }
}
