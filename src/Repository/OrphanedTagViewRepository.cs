/*
 * Supplies the two query strings for the table named at construction: the full query reads every
 * row and column, and the lazy-load query reads only rows with TagId 0.
 */
namespace PartsBin.Repository
{
	using log4net;
	using System.Reflection;

	/// <summary>
	/// Repository handler for OrphanedTags
	/// </summary>
	public class OrphanedTagViewRepository : RepositoryBase
	{
		#region Fields

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion Fields

		#region Constructor

		public OrphanedTagViewRepository(string tablename, bool lazyload)
			: base(tablename, lazyload)
		{
		}

		#endregion Constructor

		#region Methods

		#region public methods

		public override string GetLazyLoadQueryString()
		{
			return "select * from " + EntityDataTable.TableName + " where TagId = 0";
		}

		/// <summary>
		/// Unlike the lazy-load query, no filter is applied.
		/// </summary>
		public override string GetQueryString()
		{
			return "select * from " + EntityDataTable.TableName;
		}

		#endregion public methods

		#endregion Methods
	}
}
