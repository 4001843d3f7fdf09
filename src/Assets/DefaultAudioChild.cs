/*
 * Concrete AudioChildBase that adds no behaviour of its own.
 */
using UnityEngine;

public class DefaultAudioChild : AudioChildBase
{
    
}
