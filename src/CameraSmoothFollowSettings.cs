/*
 * Serializable Inspector values for a smooth-follow camera: offset distance and height, damping
 * rates, and optional velocity following.
 */
using System;
using UnityEngine;

[Serializable()]
public class CameraSmoothFollowSettings
{
    public float distance = 10f;
    public float height = 5f;
    public float viewHeightRatio = 0.5f;

    [Space(5)]
    public float heightDamping = 2f;
    public float rotationDamping = 3f;

    [Space(5)]
    public bool followVelocity = true;
    public float velocityDamping = 5f;

}
