/*
 * Builds the pickup and hazard layer of a sequence from the same texture as the shark layer,
 * reading it column by column. Each pixel colour selects a pooled object by name from
 * ObstaclesContainer: white selects a pearl, green a big pearl, cyan a Fantom bonus, magenta an O2
 * bonus, red a jellyfish and blue an O2 spawner. The chosen object is moved under this object at
 * the cell's position and activated. SendObstaclesToContainer returns all of them, deactivated,
 * for reuse.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

[Serializable]
public class StaticSequence : MonoBehaviour
{
    public virtual void InitWithId(int sequenceIndex, float SpeedFactor)
    {
        GameObject obstaclesContainer = GameObject.Find("ObstaclesContainer");
        Texture2D sequenceDesc = ((SequenceCreator) obstaclesContainer.GetComponent(typeof(SequenceCreator))).GetSequenceDesc(sequenceIndex);
        // SwimSpawner.Reset uses this name to recognise the object and return it to its static
        // list.
        name = "StaticSequence";
        // This is the same grid as the shark layer: x steps 0.025 per column and y steps 0.125 per
        // row, starting at the lower-left corner, but without the shark's 0.0375 x offset.
        float x = (float) -0.4875;
        float y = (float) -0.4375;
        uint width = (uint) sequenceDesc.width;
        for (uint i = 0; (long) i < (long) width; ++i)
        {
            uint height = (uint) sequenceDesc.height;
            for (uint j = 0; (long) j < (long) height; ++j)
            {
                // Only the six colours tested below place anything; a pixel of any other colour
                // leaves its cell empty.
                Color pixel = sequenceDesc.GetPixel(((int) i), ((int) j));
                if (pixel == Color.white)
                {
                    // FindChild returns a pearl still parked in the container. Once that pearl is
                    // reparented it is no longer found, so each white pixel uses up one, and cells
                    // beyond the pool's size stay empty.
                    Transform pearl = obstaclesContainer.transform.FindChild("Pearl");
                    if (((UnityEngine.Object) pearl))
                    {
                        GameObject pearlObject = pearl.gameObject;
                        pearlObject.transform.parent = this.transform;
                        // Pickups sit at z 0, while the jellyfish below is set forward to z -0.25.
                        pearlObject.transform.localPosition = new Vector3(x, y, ((float) 0));
                        pearlObject.transform.rotation = Quaternion.identity;
                        pearlObject.SetActiveRecursively(true);
                    }
                }
                else
                {
                    if (pixel == Color.green)
                    {
                        Transform bigPearl = obstaclesContainer.transform.FindChild("BigPearl");
                        if (((UnityEngine.Object) bigPearl))
                        {
                            GameObject bigPearlObject = bigPearl.gameObject;
                            bigPearlObject.transform.parent = this.transform;
                            bigPearlObject.transform.localPosition = new Vector3(x, y, ((float) 0));
                            bigPearlObject.transform.rotation = Quaternion.identity;
                            bigPearlObject.SetActiveRecursively(true);
                        }
                    }
                    else
                    {
                        if (pixel == Color.cyan)
                        {
                            Transform fantomBonus = obstaclesContainer.transform.FindChild("Fantom");
                            if (((UnityEngine.Object) fantomBonus))
                            {
                                // The bonus is placed only when Random.value is at least 0.70,
                                // about three times in ten. When it is skipped it stays in the
                                // container for a later cell or sequence.
                                if ((!(Random.value < (float) 0.70)))
                                {
                                    GameObject fantomObject = fantomBonus.gameObject;
                                    fantomObject.transform.parent = this.transform;
                                    fantomObject.transform.localPosition = new Vector3(x, y, ((float) 0));
                                    fantomObject.transform.rotation = Quaternion.identity;
                                    fantomObject.SetActiveRecursively(true);
                                }
                            }
                        }
                        else
                        {
                            if (pixel == Color.magenta)
                            {
                                Transform o2Bonus = obstaclesContainer.transform.FindChild("O2Bonus");
                                if (((UnityEngine.Object) o2Bonus))
                                {
                                    // This is the same three-in-ten roll as the Fantom bonus, made
                                    // separately for each magenta cell.
                                    if ((!(Random.value < (float) 0.70)))
                                    {
                                        GameObject o2Object = o2Bonus.gameObject;
                                        o2Object.transform.parent = this.transform;
                                        o2Object.transform.localPosition = new Vector3(x, y, ((float) 0));
                                        o2Object.transform.rotation = Quaternion.identity;
                                        o2Object.SetActiveRecursively(true);
                                    }
                                }
                            }
                            else
                            {
                                if (pixel == Color.red)
                                {
                                    Transform transformed = obstaclesContainer.transform.FindChild("Jellyfish");
                                    if (((UnityEngine.Object) transformed))
                                    {
                                        GameObject jellyfishObject = transformed.gameObject;
                                        jellyfishObject.transform.parent = this.transform;
                                        jellyfishObject.transform.localPosition = new Vector3(x, y, -((float) 0.25));
                                        jellyfishObject.transform.rotation = Quaternion.identity;
                                        jellyfishObject.SetActiveRecursively(true);
                                        // The animation and the JellyAnim component are on the
                                        // first child, so the random start time and the speed
                                        // factor go there, not to the reparented object.
                                        jellyfishObject.transform.GetChild(0).gameObject.animation["Game07_JellyfishIdle"].time = Random.value * 5;
                                        // decalY lies in [-0.2, 0.2); for example, 0.1 gives a
                                        // scale of (0.0275, 0.1375, 1.1).
                                        float decalY = Random.value * (float) 0.4 - (float) 0.2;
                                        jellyfishObject.transform.localScale = new Vector3((float) 0.025 + decalY / (float) 40, (float) 0.125 + decalY / (float) 8, 1 + decalY);
                                        ((JellyAnim) jellyfishObject.transform.GetChild(0).gameObject.GetComponent(typeof(JellyAnim))).SpeedChange(SpeedFactor);
                                    }
                                }
                                else
                                {
                                    if (pixel == Color.blue)
                                    {
                                        Transform transformed = obstaclesContainer.transform.FindChild("O2Spawner");
                                        if (((UnityEngine.Object) transformed))
                                        {
                                            GameObject o2CarrierObject = transformed.gameObject;
                                            o2CarrierObject.transform.parent = this.transform;
                                            // The spawner sits one row step (0.125) below its
                                            // pixel.
                                            o2CarrierObject.transform.localPosition = new Vector3(x, y - (float) 0.125, ((float) 0));
                                            o2CarrierObject.transform.rotation = Quaternion.identity;
                                            o2CarrierObject.SetActiveRecursively(true);
                                            // The speed factor travels by SendMessage, which,
                                            // without DontRequireReceiver, logs an error if
                                            // nothing on the object handles Init.
                                            o2CarrierObject.SendMessage("Init", SpeedFactor);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Moves to the next row up; the column loop below resets y and advances x.
                y += (float) 0.125;
            }
            y = (float) -0.4375;
            x += (float) 0.025;
        }
    }

    public virtual void SendObstaclesToContainer()
    {
        GameObject obstaclesContainer = GameObject.Find("ObstaclesContainer");
        // Each pass moves child 0 back into the container, inactive and ready for FindChild to
        // hand it out again. The count drops every pass, so the loop ends when this object is
        // empty.
        while (this.transform.GetChildCount() > 0)
        {
            GameObject stuffObject;
            stuffObject = this.transform.GetChild(0).gameObject;
            stuffObject.transform.parent = obstaclesContainer.transform;
            stuffObject.SetActiveRecursively(false);
        }
    }
}
