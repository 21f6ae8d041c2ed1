/*
 * Four counters of grouting records, returned by GetCountAsync of the record service.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Grouting.Records.Dtos
{
    [Serializable]
    public class GroutingRecordCountDto
    {
        public int Today { get; set; }

        public int Month { get; set; }

        public int All { get; set; }

        public int Alarm { get; set; }
    }
}
