namespace Zaltenor.SmartFormats
{
    /// <summary>
    /// Joins two documents of one format into one; the second follows the first.
    /// </summary>
    public interface IMerger
    {
        IConvData Merge(IConvData doc1, IConvData doc2);
    }
}
