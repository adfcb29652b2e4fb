namespace PartsBin.Repository
{
    /// <summary>
    /// Parts with the name of their storage location (database view PartStorageView).
    /// </summary>
    public class PartStorageViewRepository : RepositoryBase
    {
        public PartStorageViewRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }

        /// <summary>
        /// The view has no PartStorageViewId, so the empty lazy load goes by PartId.
        /// </summary>
        public override string GetLazyLoadQueryString()
        {
            return "select * from " + EntityDataTable.TableName + " where PartId = 0";
        }
    }
}
