/*
 * Draws the sine and cosine of a point on a rotated, possibly mirrored circle (the pie) as two
 * scrolling LineRenderer waves. Start sizes the vertex arrays and calls InitWaves, which turns the
 * pie's z rotation into a unit axis vector and its perpendicular and lays both waves out straight.
 * All later methods reuse these two vectors, so InitWaves must run again after the pie turns. Each
 * Waves call draws cast lines from the circle point to both axes, then shifts each wave one step
 * outward behind a new head point. Both axes sit at originalRadius, which stays zero until
 * SetOriginalRadius is called.
 */
using System;
using UnityEngine.Events;
using UnityEngine;

public class SinCosAnimator : MonoBehaviour
{
    /// <summary>
    /// Start reads position 1 of each cast line as the distance from the pie centre where the
    /// resting wave begins: x for sine, y for cosine.
    /// </summary>
    public LineRenderer sinCastLine;
    public LineRenderer sinWave;
    public LineRenderer sinSystem;
    public LineRenderer cosCastLine;
    public LineRenderer cosWave;
    public LineRenderer cosSystem;
    public GameObject pie;
    public GameObject sin1;
    public GameObject sinNeg1;
    public GameObject cos1;
    public GameObject cosNeg1;

    /// <summary>
    /// Wave vertices: index 0 is the newest sample at the axis, and higher indices are older
    /// samples pushed outward one step per Waves call.
    /// </summary>
    private Vector3[] sinParticles;
    private Vector3[] cosParticles;

    /// <summary>
    /// The perpendicular is angleVector turned 90° counter-clockwise; the sine wave runs along
    /// angleVector and swings along the perpendicular, the cosine wave the other way round.
    /// </summary>
    private Vector3 perpendicularAngleVector;
    private Vector3 angleVector;

    /// <summary>
    /// For the cast lines, [0] is the point on the circle and [1] its projection on the axis. For
    /// the axes, [2] is the origin, [0] and [1] are the ends at ±radius across it, and [3] is the
    /// far end.
    /// </summary>
    private Vector3[] sinPositions = new Vector3[2];
    private Vector3[] sinSystemPositions = new Vector3[4];
    private Vector3[] cosPositions = new Vector3[2];
    private Vector3[] cosSystemPositions = new Vector3[4];

    private float lengthOfSinWave = 6.5f;
    private float lengthOfCosWave = 2.5f;
    private int sinParticleNum;
    private int cosParticleNum;
    private float sinSteps = 0.015f;
    private float cosSteps = 0.015f;

    private float xStart;
    private float yStart;

    private float sinPointerLength;
    private float sinPointerDisplacement;

    private float cosPointerLength;
    private float cosPointerDisplacement;

    private float originalRadius;

    private const double degreesToRadians = Math.PI / 180.0;

    // Start is called before the first frame update
    void Start()
    {
        // With the defaults, 6.5 / 0.015 truncates to 433 sine vertices and 2.5 / 0.015 to 166
        // cosine vertices.
        this.sinParticleNum = (int)(this.lengthOfSinWave / this.sinSteps);
        this.cosParticleNum = (int)(this.lengthOfCosWave / this.cosSteps);
        this.sinParticles = new Vector3[this.sinParticleNum];
        this.cosParticles = new Vector3[this.cosParticleNum];
        this.sinPointerLength = this.sinCastLine.GetPosition(1).x;
        this.cosPointerLength = this.cosCastLine.GetPosition(1).y;

        this.InitWaves();
    }

    public void SetOriginalRadius(float oRadius)
    {
        this.originalRadius = oRadius;
    }

    // (Re)Initializes positions of sinusoid waves at beginning of the round.
    public void InitWaves()
    {
        // Only the z rotation counts; e.g. z = 90 gives an angleVector of about (0, 1, 0) and a
        // perpendicular of about (-1, 0, 0).
        this.angleVector = new Vector3((float)Math.Cos(this.pie.transform.eulerAngles.z * SinCosAnimator.degreesToRadians), (float)Math.Sin(this.pie.transform.eulerAngles.z * SinCosAnimator.degreesToRadians), 0);
        this.perpendicularAngleVector = new Vector3(-this.angleVector.y, this.angleVector.x, 0);
        Debug.Log("Initializing waves");
        this.InitSinWave();
        this.InitCosWave();
    }

    // Updates positions of sinusoid waves.
    public void Waves(float angle, float radius)
    {
        // The localScale.y factor makes this equal sin(s·a) for s = ±1. Cosine is even, so the
        // cosine line below needs no factor. For example, with s = -1 and a = 30, this gives
        // -0.5·radius.
        this.sinPointerDisplacement = ((float)Math.Sin(angle * SinCosAnimator.degreesToRadians) * radius * pie.transform.localScale.y);
        this.cosPointerDisplacement = ((float)Math.Cos(angle * SinCosAnimator.degreesToRadians) * radius);
        // Turns the pie-relative angle into a world angle by mirroring with localScale.y and then
        // adding the pie's rotation. E.g. angle 30, scale -1 and rotation 90 give 60°, so xStart ≈
        // 0.5 and yStart ≈ 0.866.
        angle = angle * pie.transform.localScale.y + pie.transform.rotation.eulerAngles.z;
        this.xStart = (float)Math.Cos(angle * SinCosAnimator.degreesToRadians);
        this.yStart = (float)Math.Sin(angle * SinCosAnimator.degreesToRadians);

        this.SinWave(angle, radius);
        this.CosWave(angle, radius);
    }

    private void SinWave(float angle, float radius)
    {
        // Adjust parameters for sine.
        this.sinPositions[0] = this.pie.transform.position + new Vector3(this.xStart, this.yStart, 0) * radius;
        // The axis point lies originalRadius out along angleVector, moved sideways by the sine
        // displacement; it is both the cast line's end and the wave's new head.
        this.sinPositions[1] = this.pie.transform.position + (this.angleVector * this.originalRadius) + (this.perpendicularAngleVector * this.sinPointerDisplacement);

        // Update sin wave.
        this.UpdateSinWave(this.sinPositions[1]);
        this.sinCastLine.SetPositions(this.sinPositions);
    }

    // Initializes array of positions to linearly form sin wave.
    private void InitSinWave()
    {
        this.sinParticles[0] = pie.transform.position + this.sinPointerLength * angleVector;
        for (int i = 1; i < this.sinParticleNum; i++)
        {
            this.sinParticles[i] = this.sinParticles[i - 1] + this.angleVector * this.sinSteps;
        }

        // Initialize new sin wave.
        this.sinWave.positionCount = this.sinParticleNum;
        this.sinWave.SetPositions(this.sinParticles);
    }

    public void DisableWaves()
    {
        this.sinWave.positionCount = this.cosWave.positionCount = 0;
    }

    // Makes sinusoid wave flow.
    private void UpdateSinWave(Vector3 sinPos)
    {
        // Runs from the tail down so each vertex copies its predecessor before that predecessor is
        // overwritten; looping upward would copy vertex 0 into every slot. Each copy sits one step
        // further along the axis, so the shape scrolls outward and the oldest sample drops off.
        for (int i = this.sinParticleNum - 1; i > 0; i--)
        {
            this.sinParticles[i] = this.sinParticles[i - 1] + this.angleVector * this.sinSteps;
        }
        this.sinParticles[0] = sinPos;
        this.sinWave.SetPositions(this.sinParticles);
    }

    private void CosWave(float angle, float radius)
    {
        this.cosPositions[0] = this.pie.transform.position + new Vector3(this.xStart, this.yStart, 0) * radius;

        this.cosPositions[1] = this.pie.transform.position + (this.perpendicularAngleVector * this.originalRadius) + (this.angleVector * this.cosPointerDisplacement);

        this.UpdateCosWave(this.cosPositions[1]);
        this.cosCastLine.SetPositions(this.cosPositions);
    }

    private void InitCosWave()
    {
        this.cosParticles[0] = this.pie.transform.position + this.cosPointerLength * this.perpendicularAngleVector;
        for (int i = 1; i < this.cosParticleNum; i++)
        {
            this.cosParticles[i] = this.cosParticles[i - 1] + this.perpendicularAngleVector * this.cosSteps;
        }

        // Initialize new cos wave.
        this.cosWave.positionCount = this.cosParticleNum;
        this.cosWave.SetPositions(this.cosParticles);
    }

    // Makes sinusoid wave flow.
    private void UpdateCosWave(Vector3 cosPos)
    {
        for (int i = this.cosParticleNum - 1; i > 0; i--)
        {
            this.cosParticles[i] = this.cosParticles[i - 1] + this.perpendicularAngleVector * this.cosSteps;
        }
        this.cosParticles[0] = cosPos;
        this.cosWave.SetPositions(this.cosParticles);
    }

    /// <summary>
    /// Draws each axis as one four-point stroke: from +radius to -radius across the origin, back to
    /// the origin, then out along the wave. The origin [2] is set first because the other points
    /// are offsets from it.
    /// </summary>
    public void ResizeCoordinateSystem(float radius, int points)
    {
        // Positive sin system and labels
        this.sinSystemPositions[2] = (this.pie.transform.position) + (this.angleVector * this.originalRadius);
        this.sinSystemPositions[0] = this.sinSystemPositions[2] + this.perpendicularAngleVector * radius;
        this.sinSystemPositions[1] = this.sinSystemPositions[2] - this.perpendicularAngleVector * radius;
        this.sinSystemPositions[3] = this.sinSystemPositions[2] + (this.angleVector * this.lengthOfSinWave);
        this.sinSystem.SetPositions(this.sinSystemPositions);
        // Switch label if 1 or -1 is the highest
        if (points % 2 == 0)
        {
            // Even points put the 1 label at the +radius end, and odd points swap the labels.
            // Spawner.Task uses the same parity to add a minus sign to degree tasks.
            this.sin1.transform.position = this.sinSystemPositions[0] + this.angleVector * 0.5f;
            this.sinNeg1.transform.position = this.sinSystemPositions[1] + this.angleVector * 0.5f;
        }
        else
            {
            this.sin1.transform.position = this.sinSystemPositions[1] + this.angleVector * 0.5f;
            this.sinNeg1.transform.position = this.sinSystemPositions[0] + this.angleVector * 0.5f;
        }

        // Cos system and labels
        this.cosSystemPositions[2] = this.pie.transform.position + (this.perpendicularAngleVector * this.originalRadius);
        this.cosSystemPositions[0] = this.cosSystemPositions[2] + this.angleVector * radius;
        this.cosSystemPositions[1] = this.cosSystemPositions[2] - this.angleVector * radius;
        this.cosSystemPositions[3] = this.cosSystemPositions[2] + this.perpendicularAngleVector * this.lengthOfCosWave;
        this.cosSystem.SetPositions(this.cosSystemPositions);

        this.cos1.transform.position = this.cosSystemPositions[0] + this.perpendicularAngleVector * 0.5f ;
        this.cosNeg1.transform.position = this.cosSystemPositions[1] + this.perpendicularAngleVector * 0.5f ;

        // Set rotations to not deform text
        this.sin1.transform.rotation = this.sinNeg1.transform.rotation = this.cos1.transform.rotation = this.cosNeg1.transform.rotation = this.pie.transform.rotation;
    }
}
