/*
 * Serializable set of four float rates, editable in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public struct ItemDropRateObject
{
    public float expandRate;
    public float penetratingRate;
    public float splitRate;
    public float laserRate;
}
