/*
 * Builds the shark layer of a sequence from its texture. Each black pixel pulls a pooled "Shark"
 * out of ObstaclesContainer, parents it under this object at that cell's grid position, and gives
 * it a random swim phase, a random size and the current speed factor. SendObstaclesToContainer
 * reverses this by handing every child back to the container, inactive, so the same sharks can be
 * reused.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

[Serializable]
public class SharkSequence : MonoBehaviour
{
    public virtual void InitWithId(int sequenceIndex, float SpeedFactor)
    {
        GameObject obstaclesContainer = GameObject.Find("ObstaclesContainer");
        Texture2D sequenceDesc = ((SequenceCreator) obstaclesContainer.GetComponent(typeof(SequenceCreator))).GetSequenceDesc(sequenceIndex);
        name = "SharkSequence";
        // Cells start at the lower-left corner; each column adds 0.025 to x and each row adds
        // 0.125 to y, so column 2, row 1 sits at (-0.4375, -0.3125).
        float x = (float) -0.4875;
        float y = (float) -0.4375;
        uint width = (uint) sequenceDesc.width;
        for (uint i = 0; (long) i < (long) width; ++i)
        {
            uint height = (uint) sequenceDesc.height;
            for (uint j = 0; (long) j < (long) height; ++j)
            {
                Color pixel = sequenceDesc.GetPixel(((int) i), ((int) j));
                {
                    if (pixel == Color.black)
                    {
                        // Reparenting below takes the shark out of the container, so the next
                        // black pixel finds the next pooled one; once none is left, further black
                        // cells place nothing.
                        Transform transformed = obstaclesContainer.transform.FindChild("Shark");
                        if (((UnityEngine.Object) transformed))
                        {
                            GameObject sharkObject = transformed.gameObject;
                            sharkObject.transform.parent = this.transform;
                            sharkObject.transform.localPosition = new Vector3(x + (float) 0.0375, y, (float) 0.5);
                            sharkObject.transform.rotation = Quaternion.identity;
                            sharkObject.SetActiveRecursively(true);
                            // Each shark starts its swim clip at a random point within the first
                            // five seconds, so the sharks do not move in step.
                            sharkObject.animation["Game07_SharkSwim"].time = Random.value * 5;
                            float decalY = Random.value * (float) 1.2 - (float) 0.6;
                            // decalY lies in [-0.6, 0.6); for example, 0.4 gives a scale of
                            // (0.085, 0.425, 3.4), so all three axes grow or shrink together.
                            sharkObject.transform.localScale = new Vector3((float) 0.075 + decalY / (float) 40, (float) 0.375 + decalY / (float) 8, 3 + decalY);
                            ((SharkAnim) sharkObject.GetComponent(typeof(SharkAnim))).SpeedChange(SpeedFactor);
                        }
                    }
                }
                y += (float) 0.125;
            }
            // When a column is done, y returns to the bottom row and x moves one column to the
            // right.
            y = (float) -0.4375;
            x += (float) 0.025;
        }
    }

    public virtual void SendObstaclesToContainer()
    {
        GameObject obstaclesContainer = GameObject.Find("ObstaclesContainer");
        // Each pass moves child 0 to the container, which lowers the child count, so the loop ends
        // once every shark is back.
        while (this.transform.GetChildCount() > 0)
        {
            GameObject stuffObject;
            stuffObject = this.transform.GetChild(0).gameObject;
            stuffObject.transform.parent = obstaclesContainer.transform;
            stuffObject.SetActiveRecursively(false);
        }
    }
}
