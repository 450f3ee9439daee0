/*
 * Stores, reads and deletes task hyperlinks through the hyperlink repository. Single adds and
 * updates stamp TimeStamp with the local time before writing, then return the entity on success or
 * null on failure. SyncTaskHyperlinks replaces a task's whole set by deleting it first and then
 * adding each link in order. CleanupHyperlinksAsync removes links whose task ID matches no task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArrangeV3.ServicesX
{
	using Arrange.Services.Interfaces;
	using ArrangeV3.DBsX.Interfaces;
	using ArrangeV3.Models.Entities;
	using ArrangeV3.UtilitiesX;

	public class HyperlinkService : IHyperlinkService
	{
		private IHyperlinkRepo _mainRepo;

		public HyperlinkService( IHyperlinkRepo hyperlinkRepo )
		{
			_mainRepo = Arguments.IsNotNull( hyperlinkRepo, "hyperlinkRepo" );
		}

		public ArrangeHyperlink Add( ArrangeHyperlink newHyperlink )
		{
			Arguments.IsNotNull( newHyperlink, "newHyperlink" );
			Arguments.IsNotNullOrEmpty( newHyperlink.ID, "ID" );
			UpdateTrack( newHyperlink );
			if ( _mainRepo.Insert( newHyperlink ) )
			{
				return newHyperlink;
			}
			return null;
		}

		public IEnumerable<ArrangeHyperlink> GetAll()
		{
			return _mainRepo.Select();
		}

		public IEnumerable<ArrangeHyperlink> GetBy(string taskId)
		{
			// Filters every stored hyperlink in memory and ignores the case of the task ID.
			return GetAll().Where( h => h.TaskId.Equals( taskId, StringComparison.OrdinalIgnoreCase ) );
		}

		public ArrangeHyperlink GetById(string hyperlinkId)
		{
			return _mainRepo.Select( hyperlinkId );
		}

		public ArrangeHyperlink Update(ArrangeHyperlink spec)
		{
			UpdateTrack( spec );
			if ( _mainRepo.Update( spec ) )
			{
				return spec;
			}
			return null;
		}

		public bool DeleteBy( string[] hyperlinkIds )
		{
			var result = true;
			foreach(var id in hyperlinkIds)
			{
				// The non-short-circuit & runs every delete even after one fails, and an empty
				// array returns true.
				result = DeleteById( id ) & result;
			}
			return result;
		}

		public bool DeleteById(string hyperlinkId)
		{
			Arguments.IsNotNullOrEmpty( hyperlinkId, "hyperlinkId" );
			return _mainRepo.DeleteByPK(hyperlinkId);
		}

		private void UpdateTrack( ArrangeHyperlink hyperlink )
		{
			hyperlink.TimeStamp = DateTime.Now;
		}

		public bool DeleteBy(string taskId)
		{
			return _mainRepo.DeleteBy( taskId );
        }

		public bool SyncTaskHyperlinks(string taskId, IEnumerable<ArrangeHyperlink> hyperlinks)
		{
			Arguments.IsNotNullOrEmpty( taskId, "taskId" );

			Int32 displayOrder=0;
			try
			{
				// If the delete fails, nothing is added, and any exception below also yields
				// false.
				if ( !DeleteBy( taskId ) )
				{
					return false;
				}
				var result = true;
				if ( hyperlinks != null && hyperlinks.Any())
				{
					foreach ( var hyperlink in hyperlinks )
					{
						// DisplayOrder follows the input order (0, 1, 2, ...), and each link is
						// moved onto taskId.
						hyperlink.DisplayOrder = displayOrder;
						displayOrder ++;
						hyperlink.TaskId = taskId;
						result = ( Add( hyperlink ) != null ) & result;
					}
				}
				return result;
			}
			catch
			{
				return false;
			}
		}

        public Task<bool> CleanupHyperlinksAsync(ITaskServiceX taskService)
        {
            var taskIds = taskService.GetTasks(null).Select(t => t.ID);
            // Matching here is case-sensitive, unlike GetBy. The work runs synchronously and is
            // wrapped in a completed task.
            var hyperlinkIds = GetAll().Where(h => !(taskIds.Any(t => t.Equals(h.TaskId)))).Select(h => h.ID);
            return Task.FromResult(DeleteBy(hyperlinkIds.ToArray()));
        }

		public bool Add(IEnumerable<ArrangeHyperlink> newHyperlinks)
		{
			// Unlike the single Add, this does no ID check and no TimeStamp stamping.
			return _mainRepo.Insert(newHyperlinks, true);
		}
	}
}
