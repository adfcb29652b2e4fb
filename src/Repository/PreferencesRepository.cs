namespace PartsBin.Repository
{
    /// <summary>
    /// Context/Key/Value rows of the Preferences table; loaded lazily by its PreferencesId key.
    /// </summary>
    public class PreferencesRepository : RepositoryBase
    {
        public PreferencesRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }
    }
}
