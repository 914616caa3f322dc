/*
 * Daily record event that carries only its tenant; a null tenant stands for the host side.
 */
using System;

namespace Zalvotia.Ics.Gbjl.Records.Etos
{
    public class GbjlDailyRecordEto
    {
        public Guid? TenantId { get; set; }
    }
}
