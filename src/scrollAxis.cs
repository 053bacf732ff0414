/*
 * Moves an object at a constant speed on each axis, scaled by SpeedFactor, while CanMove is set,
 * and snaps it back to its Awake position once it is MaximumDistance away. Resume, Pause,
 * ForcePause and StopPause switch movement on and off. With bNeedForcePause set, Pause is ignored
 * and only ForcePause stops it. Reset restores the position, a speed factor of 1 and the
 * MoveAtStartup state.
 */
using UnityEngine;


[System.Serializable]
public class scrollAxis : MonoBehaviour {

    public float ScrollXSpeed;
    public float ScrollYSpeed;
    public float ScrollZSpeed;
    public bool MoveAtStartup = true;
    public float MaximumDistance = Mathf.Infinity;
    public bool ChildrenMoveOnReset;
 
    private bool CanMove = true;
    private Vector3 InitialPosition = Vector3.zero;
    private float SpeedFactor = 1;
    
    private Vector3 TranslateVectorBase;
    private Transform MyTransform;

    public bool bNeedForcePause;


    public void Awake() {
        CanMove = MoveAtStartup;
        InitialPosition = transform.localPosition;
        // The speeds are read only here, so changing ScrollXSpeed and the others after Awake has
        // no effect.
        TranslateVectorBase = new Vector3(ScrollXSpeed, ScrollYSpeed, ScrollZSpeed);
        MyTransform = transform;
    }
 
    public void Update() {
        if (this.CanMove) {
            Vector3 translateVector = TranslateVectorBase * Time.deltaTime * SpeedFactor;
            // Translate uses the object's own axes by default, while the distance below is
            // measured in local position.
            MyTransform.Translate(translateVector);
            
            Vector3 distanceVector = MyTransform.localPosition - this.InitialPosition;
            // With ScrollXSpeed 2, a factor of 1 and MaximumDistance 10, the object snaps back
            // after about 5 seconds; the default of Infinity never snaps.
            if (distanceVector.magnitude >= this.MaximumDistance) {
                MyTransform.localPosition = this.InitialPosition;
                // Each direct child is translated by distanceVector, the offset the parent has
                // just dropped, in the child's own axes.
                if (this.ChildrenMoveOnReset) {
                    for (uint i=0;i<MyTransform.childCount;i++) {
                        MyTransform.GetChild((int)i).Translate(distanceVector);
                    }
                }
            }
        }
    }

    public void Resume(float newSpeedFactor) {
        this.CanMove = true;
        this.SpeedFactor = newSpeedFactor;
    }
    
    /// <summary>
    /// Changes the speed only; it does not restart a stopped object.
    /// </summary>
    public void SpeedChange(float newSpeedFactor) {
        this.SpeedFactor = newSpeedFactor;
    }
 
    /// <summary>
    /// Leaves bNeedForcePause as it is.
    /// </summary>
    public void Reset() {
        this.CanMove = this.MoveAtStartup;
        MyTransform.localPosition = this.InitialPosition;
        this.SpeedFactor = 1;
    }
    
    public void Pause() {
        if (!bNeedForcePause)
            this.CanMove = false;
    }

    public void ForcePause () {
	    	this.CanMove = false;
    }

    public void StopPause () {
    		this.CanMove = true;
    }
}
