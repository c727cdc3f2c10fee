/*
 * Declares the contracts for the data layer and the enums its entities use. IRepository is the
 * entry point: it exposes one master repository for profile-wide data and builds a per-user
 * repository from a profile ID and user email. Each of those groups several typed repositories,
 * and most typed repositories inherit generic CRUD, search and count members from IBaseRepository
 * without adding their own. Reporting goes through separate interfaces that return view rows
 * instead of entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
namespace PrinoVex.Web.DataProvider
{
	public interface IRepository
	{
		/// <summary>
		/// Both arguments are needed on every call, so callers must know the profile and user
		/// before reaching any per-user data.
		/// </summary>
		Repositories.IUserMigrationRepository GetUserRepository(string ProfileID, string UserEmail);

		Repositories.IMasterMigrationRepository MasterMigrationRepo { get; }

		string DomainName { get; }
	}
}
namespace PrinoVex.Web.DataProvider.Model
{
	/// <summary>
	/// None is zero, so a value with no flags set reads as None.
	/// </summary>
	[Flags]
	public enum ActivationStatus
	{
		None = 0,
		Activated = 1,
		ActivationFailed = 2
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	/// <summary>
	/// T must derive from BaseEntity, so every typed repository works only on entity classes.
	/// </summary>
	public interface IBaseRepository<T> where T : Model.BaseEntity
	{
		IEnumerable<T> GetAll();

		/// <summary>
		/// Search, GetExists and GetCount take expression trees rather than delegates, so an
		/// implementation can pass the predicate to a query provider instead of filtering in
		/// memory.
		/// </summary>
		IEnumerable<T> Search(Expression<Func<T, bool>> predicate);

		bool GetExists(Expression<Func<T, bool>> predicate);

		T GetByID(long ID);

		void Insert(IEnumerable<T> entityList);

		void Insert(T entity);

		void Delete(T entity);

		void Delete(List<T> entityList);

		void Update(T entity);

		void Update(List<T> entityList);

		int GetCount();

		int GetCount(Expression<Func<T, bool>> predicate);

		/// <summary>
		/// Gives callers the EF Core context itself, for work the members above do not cover.
		/// </summary>
		DbContext GetDbContext();
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IMasterMigrationRepository
	{
		IProfileRepository ProfileRepo { get; }

		IUserRepository UserRepo { get; }

		IProfileJobRepository ProfileJobRepo { get; }

		IUserJobRepository UserJobRepo { get; }

		IGroupRepository GroupRepo { get; }

		IMasterReportRepository MasterReportRepo { get; }
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IMasterReportRepository
	{
		/// <summary>
		/// Returns summary rows with counters for all four categories rather than entities.
		/// </summary>
		List<Model.Migration.Views.UserMigrationSummary> GetUserMigrationDetails();
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IUserMigrationRepository
	{
		IThreadRepository EmailThreadRepo { get; }

		IFolderRepository FolderRepo { get; }

		ICategoryJobRepository CategoryJobRepo { get; }

		IProcessedItemRepository ProcessedItemRepo { get; }

		IUserReportRepository UserReportRepo { get; }
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IUserReportRepository
	{
		/// <summary>
		/// The four category queries share one signature and are all narrowed by a CategoryType
		/// argument.
		/// </summary>
		List<Model.User.Views.UserCategoryDetails> GetAllRecords(Model.CategoryType CategoryType);

		List<Model.User.Views.UserCategoryDetails> GetAllFailedRecords(Model.CategoryType CategoryType);

		List<Model.User.Views.UserCategoryDetails> GetAllFolderRecords(Model.CategoryType CategoryType);

		List<Model.User.Views.UserCategoryDetails> GetAllFolderFailedRecords(Model.CategoryType CategoryType);

		List<Model.User.Views.UserAllCategorySummary> GetAllCategorySummary();
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IUserRepository : IBaseRepository<Model.Migration.User>
	{
		/// <summary>
		/// Returning IQueryable defers execution, so callers can add filters or paging before the
		/// query runs.
		/// </summary>
		IQueryable<Model.Migration.User> GetAllImportantUsers();

		void SelectAllUsersForMigration(bool isSelect);
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IProfileRepository : IBaseRepository<Model.Migration.Profile>
	{
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IProfileJobRepository : IBaseRepository<Model.Migration.ProfileJob>
	{
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IUserJobRepository : IBaseRepository<Model.Migration.UserJob>
	{
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IGroupRepository : IBaseRepository<Model.Migration.Group>
	{
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface ILicenceRepository : IBaseRepository<Model.Migration.LicenceInfo>
	{
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface ICategoryJobRepository : IBaseRepository<Model.User.CategoryJob>
	{
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IFolderRepository : IBaseRepository<Model.User.Folder>
	{
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IThreadRepository : IBaseRepository<Model.User.Thread>
	{
	}
}
namespace PrinoVex.Web.DataProvider.Repositories
{
	public interface IProcessedItemRepository : IBaseRepository<Model.User.ProcessedItem>
	{
	}
}
namespace PrinoVex.Web.DataProvider.Model
{
	/// <summary>
	/// Has one value for each of the four categories whose counters UserMigrationSummary holds.
	/// </summary>
	[Flags]
	public enum CategoryType
	{
		Document = 1,
		Email = 2,
		Calendar = 3,
		Contact = 4
	}
}
namespace PrinoVex.Web.DataProvider.Model
{
	/// <summary>
	/// Each status is a distinct power of two starting at 2, so statuses can be combined with
	/// bitwise OR and tested with HasFlag; for example, Completed | CompletedWithError gives 32 +
	/// 64 = 96.
	/// </summary>
	[Flags]
	public enum MigrationStatus
	{
		Pending = 2,
		Initiated = 4,
		Inprogress = 8,
		Paused = 16,
		Completed = 32,
		CompletedWithError = 64,
		Error = 128
	}
}
namespace PrinoVex.Web.DataProvider.Model
{
	[Flags]
	public enum MigrationType
	{
		Full = 1,
		Delta = 3
	}
}
