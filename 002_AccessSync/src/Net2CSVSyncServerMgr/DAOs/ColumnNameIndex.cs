namespace Net2CSVSyncServerMgr.DAOs
{
    /// <summary>
    /// A CSV column (or card type) by index and name; the name is what a combo box shows.
    /// </summary>
    public class ColumnNameIndex
    {
        public int Index { get; }
        public string Name { get; }

        public ColumnNameIndex(int index, string name)
        {
            Index = index;
            Name = name;
        }

        public override string ToString() => Name;
    }
}
