using UnityEngine;

/// <summary>
/// Implementers cap spawns both within a sequence and across sequences.
/// </summary>
public interface Spawnable
{
    //Maximum number of objects that can be spawned in a single sequence
    int SpawnLimitPerSequence { get; set; }
    /// <summary>
    /// Maximum number of spawn sequences.
    /// </summary>
    int SpawnSequenceLimit { get; set; }
}
