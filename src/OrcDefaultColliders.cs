/*
 * One-shot editor setup for an orc rig: on Start it strips every collider and
 * GlobalColliderController from this object and its children. It then matches child bone names
 * against a fixed list and gives each match a sphere, box or capsule collider plus a
 * GlobalColliderController tagged with a damage area. AddComponents reads the children array that
 * Start fills, so it depends on that order. When done it logs and destroys itself, leaving only
 * the generated components.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OrcDefaultColliders : MonoBehaviour
{
    private Collider[] cols;
    private GlobalColliderController[] gcc;
    /// <summary>
    /// Filled only after the old components are removed; AddComponents reads it through the index
    /// it receives.
    /// </summary>
    private Transform[] children;
    public enum ColType
    {
        Sphere,
        Box,
        Capsule,
    };
    private static System.Collections.Generic.Dictionary<string, int> ga;


    /// <summary>
    /// Scale applied to every collider dimension; at 2 a head sphere gets radius 0.5 and a default
    /// box edge 0.2.
    /// </summary>
    private float multi = 2;
    void Start()
    {
        cols = GetComponentsInChildren<Collider>();
        gcc = GetComponentsInChildren<GlobalColliderController>();
        for (int i = 0; i < cols.Length; i++)
        {
            // DestroyImmediate is used because the script runs in the editor, where deferred
            // Destroy is not permitted; clearing first keeps repeated runs from stacking
            // colliders.
            DestroyImmediate(cols[i]);
        }
        for (int i = 0; i < gcc.Length; i++)
        {
            DestroyImmediate(gcc[i]);
        }
        // Includes this object's own Transform; names matching no case fall to the default branch
        // and get nothing.
        children = GetComponentsInChildren<Transform>();
        for (int c = 0; c < children.Length; c++)
        {
            switch (children[c].name)
            {
                case ("Character1_Head"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.Head, ColType.Sphere);
                    break;
                case ("Character1_Spine1"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.Body, ColType.Box);
                    break;
                case ("Character1_Hips"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.Crotch, ColType.Box);
                    break;
                case ("Character1_LeftShoulder"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.ShoulderLeft, ColType.Sphere);
                    break;
                case ("Character1_LeftArm"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.ArmLeft, ColType.Capsule);
                    break;
                case ("Character1_LeftHand"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.HandLeft, ColType.Box);
                    break;
                case ("Character1_RightShoulder"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.ShoulderRight, ColType.Sphere);
                    break;
                case ("Character1_RightArm"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.ArmRight, ColType.Capsule);
                    break;
                case ("Character1_RightHand"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.HandRight, ColType.Box);
                    break;
                case ("Character1_LeftUpLeg"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.LegLeft, ColType.Capsule);
                    break;
                case ("Character1_LeftLeg"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.FootLeft, ColType.Capsule);
                    break;
                case ("Character1_LeftFoot"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.FootLeft, ColType.Box);
                    break;
                case ("Character1_RightUpLeg"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.LegRight, ColType.Capsule);
                    break;
                case ("Character1_RightLeg"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.FootRight, ColType.Capsule);
                    break;
                case ("Character1_RightFoot"):
                    AddComponents(c, ParentCollisionHandler.DamageArea.FootRight, ColType.Box);
                    break;
                default: break;
            }
        }
        Debug.Log("Default Orc Collider Setup Complete!");
        // Removing the script itself makes the setup run once and leaves only the generated
        // colliders behind.
        DestroyImmediate(this);
    }

    /// <summary>
    /// Adds one collider of the requested shape to children[index], sized from multi, then attaches
    /// a GlobalColliderController carrying the damage area.
    /// </summary>
    void AddComponents(int index, ParentCollisionHandler.DamageArea dmgType, ColType colType)
    {
        if (colType == ColType.Sphere)
        {
            SphereCollider col;
            col = children[index].gameObject.AddComponent<SphereCollider>();
            // Only the head gets a large sphere: 0.25 * 2 = 0.5, while shoulders get 0.05 * 2 =
            // 0.1.
            col.radius = (dmgType == ParentCollisionHandler.DamageArea.Head) ? .25f * multi : .05f * multi;
        }
        else if (colType == ColType.Box)
        {
            BoxCollider col;
            col = children[index].gameObject.AddComponent<BoxCollider>();
            col.size = new Vector3(.1f * multi, .1f * multi, .1f * multi);
            if (dmgType == ParentCollisionHandler.DamageArea.Body)
            {
                // The body box replaces the default 0.2 cube with a 0.6 cube.
                col.size = new Vector3(.3f * multi, .3f * multi, .3f * multi);
            }
        }
        else if (colType == ColType.Capsule)
        {
            CapsuleCollider col;
            col = children[index].gameObject.AddComponent<CapsuleCollider>();
            col.radius = .06f * multi;
            col.height = .3f * multi;
            // Legs keep the default capsule: radius 0.12 and height 0.6, along the default axis.
            if (dmgType == ParentCollisionHandler.DamageArea.ArmRight || dmgType == ParentCollisionHandler.DamageArea.ArmLeft)
            {
                col.direction = 0;
                col.height = .5f * multi;
                // Arms lie along the X axis with height 1.0; a center of +0.5 for the right arm
                // makes the capsule span local x 0 to 1.0, and -0.5 for the left makes it span
                // -1.0 to 0, so each starts at the joint.
                col.center = new Vector3((dmgType == ParentCollisionHandler.DamageArea.ArmRight)? 0.25f * multi : -0.25f * multi, 0, 0);
            }
        }
        // Every generated collider, whatever its shape, gets its own controller holding the damage
        // area passed in.
        GlobalColliderController newGcc = children[index].gameObject.AddComponent<GlobalColliderController>();
        newGcc._damageType = dmgType;
    }
}
