/*
 * Makes the camera follow a tenth of the runner's vertical travel, measured from where both stood
 * on the first Update.
 */
using UnityEngine;

[System.Serializable]
public class SwimCamera : MonoBehaviour
{
    public GameObject RunnerContainer;
    
    private float InitCamY;
    private float InitRunnerY;
    private Transform RunnerTransform;
    public int pad;
    public virtual void Update()
    {
        if(RunnerTransform==null)
        {
            InitCamY = transform.localPosition.y;
            RunnerTransform = RunnerContainer.transform.GetChild(0);
            InitRunnerY = RunnerTransform.position.y;
        }
        
        // Example: a runner 5 units above its starting height puts the camera 0.5 above its own.
        float fDeltaY = ((RunnerTransform.position.y-InitRunnerY) * 0.1f);
        float fCamY = fDeltaY + InitCamY;
        transform.localPosition = new Vector3(transform.localPosition.x,fCamY,transform.localPosition.z);
    }
}
