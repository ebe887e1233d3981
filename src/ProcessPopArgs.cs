public partial class PopWindowManager : MonoSingleton<PopWindowManager>
{
    /// <summary>
    /// Pairs a window with the callback to run right after it opens; queued in _ProcessedWindows
    /// and taken from it by Update.
    /// </summary>
    public class ProcessPopArgs<T> where T : PopWindowBase
    {
        public PopWindowBase _Pop;

        public ExcuteOnPopCreate<T> _Handle;

        public ProcessPopArgs(PopWindowBase pop, ExcuteOnPopCreate<T> handle)
        {
            _Pop = pop;
            _Handle = handle;
        }
    }
    public delegate void ExcuteOnPopCreate<T>(T pop) where T : PopWindowBase;
}
