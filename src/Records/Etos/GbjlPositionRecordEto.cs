/*
 * Position record event with tenant, record time and coordinates, the fields the tests vary to
 * check filtering.
 */
using System;

namespace Zalvotia.Ics.Gbjl.Records.Etos
{
    public class GbjlPositionRecordEto
    {
        public Guid? TenantId { get; set; }

        public DateTime RecordTime { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
