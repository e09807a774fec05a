namespace Zaltenor.SmartFormats.Mergers
{
    /// <summary>
    /// Base of the mergers.
    /// </summary>
    internal abstract class MergerBase : IMerger
    {
        public abstract IConvData Merge(IConvData doc1, IConvData doc2);
    }
}
