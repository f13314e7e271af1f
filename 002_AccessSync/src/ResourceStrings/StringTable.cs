namespace ResourceStrings
{
    /// <summary>
    /// The same table as App.Text.StringTable under the name its other callers use.
    /// </summary>
    internal class StringTable : App.Text.StringTable
    {
    }
}
