/*
 * Each frame this lays the polyline's points between the start and end transforms. Each point's x
 * and z go straight from start to end. Its height comes from three shape curves, blended by
 * throwRestFactor and reelInFactor. Throw moves end along a ballistic arc, using the velocity that
 * Update measured from end's own motion, then eases the rest blend back. ReelIn animates the
 * reel-in blend, and Restart stops every running coroutine and zeroes both factors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Shapes;
using System.Linq;
using UnityEngine;
using E = Utils;
using Utils;


public class FishingRopeSim : MonoBehaviour
{
    [SerializeField] Polyline _line;
    [SerializeField] FishingReelingControls _fishReelingControls;

    public Shapes.Polyline line
    {
        get
        {
            if (_line== null)
            {
                _line = GetComponentInChildren<Shapes.Polyline>();
            }
            return _line;

        }
    }

    public FishingReelingControls fishReelingControls
    {
        get
        {
            if (_fishReelingControls == null)
            {
                _fishReelingControls = GetComponentInParent<FishingReelingControls>();

            }
            return _fishReelingControls;

        }
    }



    /// <summary>
    /// Brings the point count to linePositions. With too many points, every point is zeroed and
    /// only the first linePositions keep thickness 1. Without deletePoints the rest just stay
    /// hidden at thickness 0.
    /// </summary>
    void Update_PolyLineCount(Shapes.Polyline pl, int linePositions,bool deletePoints=false)
    {

        if (pl.Count != linePositions) 
        {
            if (pl.Count > linePositions)
            {
                for (int i = 0; i < pl.Count; i++)
                {
                    pl.SetPointPosition(i, Vector3.zero);
                    pl.SetPointThickness(i, i < linePositions ? 1 : 0);

                }
                if (!deletePoints)
                    return ;


                // Drops the extra points, and meshOutOfDate makes the polyline rebuild its mesh.
                pl.points = pl.points.Take(linePositions).ToList();
                pl.meshOutOfDate = true;
                return;
            }


            // This is only reached when Count is below linePositions, so adding before the check
            // never overshoots.
            while (true)
            {

                pl.AddPoint(Vector3.zero);

                if (pl.Count >= linePositions)
                    break;
            }
            pl.meshOutOfDate = true;

        }

    }
    public int linePoints=40;
    public Transform start;
    public Transform end;

    [Header("Anim settings")]
    public float throwDelay = 0.2f;
    public float gravity = 10;
    public float throwRestTime = 1;

    [Space]
    public float reelInFirstLerp = 0.2f;
    public float reelInDuration = 1;

    public AnimationCurve lineShapeYThrow;
    public AnimationCurve lineShapeYRest;
    public AnimationCurve lineShapeYFishIsPulling;
    

    public bool simulateFunky = false;
    float throwRestFactor;
    public Transform followMouseTest;
    Vector3 velocity;
    Vector3 prevPos;
    float reelInFactor;

    void Update()
    {



        // Measures end's speed from its motion over one frame and moves the stored velocity a
        // quarter of the way toward it. ThrowCor launches end with this value.
        var end2DVelocity = end.position-prevPos;
        velocity = Vector3.Lerp(velocity, end2DVelocity / Time.deltaTime, 0.25f);
        prevPos = end.position;

        if (linePoints != line.Count)
        {
            Update_PolyLineCount(line, linePoints, true);
        }

        if (simulateFunky)
            Update_TestMouseTargetAndThrowLerpAnimation();


        if (fishReelingControls!=null)
        {

            switch (fishReelingControls.state)
            {
                case FishingReelingControls.FishingState.Take:
                    break;
                default:
                    break;
            }
        }

        for (int i = 0; i < line.Count; i++)
        {
            // Runs 0 at the start point to 1 at the end point; with 40 points, i = 20 gives 20/39
            // ≈ 0.513.
            float f01 = (float)i / (line.Count - 1);
            Vector3 pos = Vector3.LerpUnclamped(start.position, end.position, f01);

            float ropeShapeThrow = lineShapeYThrow.Evaluate(f01);


            float ropeShapeRest = lineShapeYRest.Evaluate(f01);
            // throwRestFactor 0 gives the throw curve and 1 the rest curve; reelInFactor then
            // blends toward the pulling curve on top of that.
            float ropeShape = Mathf.Lerp(ropeShapeThrow, ropeShapeRest, throwRestFactor);


            float ropeShapeReelLineIn = lineShapeYFishIsPulling.Evaluate(f01);
            ropeShape = Mathf.Lerp(ropeShape, ropeShapeReelLineIn, reelInFactor);

            // A curve value of 0 puts the point at start's height and 1 at end's height. Values
            // outside 0..1 carry on past those heights: with start y 2, end y 0 and value -0.2, y
            // = 2.4.
            pos.y = Mathf.LerpUnclamped(start.position.y, end.position.y,ropeShape);


            // Points are stored in the polyline's local space, so the world position is converted
            // first.
            line.SetPointPosition(i, line.transform.InverseTransformPoint(pos));


        }

       

    }

    public void Restart()
    {
        // This also cancels throws, reel-ins and the debug tweens that are in progress.
        StopAllCoroutines();
        reelInFactor = 0;
        throwRestFactor = 0;
    }

    internal void ReelIn()
    {
        StartCoroutine(ReelInCor());
    }

    IEnumerator ReelInCor()
    {

        yield return StartCoroutine(pTween.To(reelInFirstLerp, (t) =>
        {
            reelInFactor = t;
        }));
        // The second tween runs reelInFactor with endpoints 1 and 0 over reelInDuration.
        yield return StartCoroutine(pTween.To(reelInDuration, 1, 0, (t) =>
        {
            reelInFactor = t;
        }));

    }

    public void Throw() => StartCoroutine(ThrowCor());

    IEnumerator ThrowCor()
    {
        yield return new WaitForSeconds(throwDelay);

        // The blend jumps fully to the rest curve while end is flying.
        throwRestFactor = 1;

        // Moves end by simple Euler steps under gravity until its y drops below zero, checked once
        // per frame.
        do
        {
            end.position += velocity  * Time.deltaTime;
            velocity += Vector3.down * Time.deltaTime * gravity;

            yield return null;
        } while (end.position.y >= 0);

        yield return StartCoroutine(pTween.To(throwRestTime, 1, 0, (t) =>
        {
            throwRestFactor = t;
        }));

    }

    void Update_TestMouseTargetAndThrowLerpAnimation()
    {
        // Debug keys: Y switches to the rest shape, then after 2 seconds tweens back over 1
        // second.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            throwRestFactor = 1;
            StartCoroutine(pTween.Wait(2, () =>
            {
                StartCoroutine(pTween.To(1, 1, 0, (t) =>
                {
                    throwRestFactor= t;
                }));
            }));
        }
        // A screen depth of minus the camera's z puts the point at the camera's distance to z = 0.
        followMouseTest.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));

    }
}
