using UnityEngine;

/// <summary>
/// Effect driven by a Repairable's level, from 0 to 100.
/// </summary>
public interface BrokenEffect
{
    /* Updated from 0 to 100 */
    void updateBreakage(float level);
    /// <summary>
    /// Called once the level reaches 100, in place of updateBreakage.
    /// </summary>
    void restore();
}
