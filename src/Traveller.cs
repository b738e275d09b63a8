/*
 * Each frame places this object on the pie's circle at angle degrees, 0.1 inside radius, mirrored
 * by the pie's localScale.y and turned by its z rotation.
 */
using System;
using UnityEngine;

public class Traveller : MonoBehaviour
{
    [SerializeField]
    private GameObject pie;
    public float angle;
    public float radius;

    private double degreesToRadians = (Math.PI / 180.0);
    private double adjustedAngle;
    private Vector3 rotVector;
    private Vector3 pos;


    // Update is called once per frame
    void Update()
    {
        // This matches SinCosAnimator.Waves: angle times localScale.y plus pie rotation.
        this.adjustedAngle = this.angle*this.degreesToRadians * pie.transform.localScale.y + this.pie.transform.eulerAngles.z * this.degreesToRadians;
        this.rotVector = new Vector3((float)Math.Cos(adjustedAngle), (float)Math.Sin(adjustedAngle), 0);
        // E.g. radius 2 puts the object 1.9 units from the pie centre.
        this.pos = this.pie.transform.position + (this.rotVector * (this.radius - 0.1f));
        this.transform.position = this.pos;
    }
}
