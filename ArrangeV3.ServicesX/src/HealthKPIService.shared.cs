/*
 * Reads the dictionary entries whose Type is "HealthKPI" from the repository and returns them,
 * logging the request and the number of entries found at debug level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArrangeV3.ServicesX
{
	using Arrange.Services.Interfaces;
	using ArrangeV3.DBsX.Repos.V4;
	using ArrangeV3.Models.Entities;
	using ArrangeV3.UtilitiesX;
	using Microsoft.Extensions.Logging;


	public class HealthKPIService : IHealthKPIService
	{
		private readonly DBDictRepo _repo;
		private readonly ILogger _logger;

		public HealthKPIService( DBDictRepo dictRepo, ILoggerFactory loggerFactory )
		{
			_repo = Arguments.IsNotNull( dictRepo, "dictRepo" );
			_logger = Arguments.IsNotNull( loggerFactory, "loggerFactory" ).CreateLogger<HealthKPIService> ();
		}

		public IEnumerable<DBDict> GetAllHealthKPI()
		{
			_logger.LogDebug( "Selecting all DBDict items." );
			var result = _repo.Select( item => item.Type == "HealthKPI" );
			// The null-conditional leaves the count as null in the log if the repository returns
			// no sequence.
			_logger.LogDebug( "{0} items returned by {1}", result?.Count(), nameof(GetAllHealthKPI) );
			return result;
		}

	}
}
