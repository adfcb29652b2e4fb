namespace PartsBin.Model
{
    /// <summary>
    /// Why a history entry was written; stored in the database by name.
    /// </summary>
    public enum ReasonCode
    {
        Unknown,
        Added,
        Deleted,
        Moved,
        InventoryAdd,
        InventoryReduce,
        OrderAdd,
        OrderRemove
    }
}
