/*
 * Detail creation input: the inherited update fields plus device, bridge, hole location and owning
 * record id.
 */
using System;

namespace Zalvotia.Ics.Grouting.Records.Dtos;

[Serializable]
public class CreateGroutingDetailDto : UpdateGroutingDetailDto
{
    public string DeviceNo { get; set; }
    
    public Guid RecordId { get; set; }
    
    public string BridgeNo { get; set; }

    public string HoleLocation { get; set; }
}
