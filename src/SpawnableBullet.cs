/*
 * Describes one bullet look and batches its instances for GPU instanced drawing. Callers pick a
 * variant through GetString_Bullets and GetSpawnableBullet, then call PlaceBullet once per visible
 * bullet. PlaceBullet turns position, direction and animation inputs into body, trail and shadow
 * matrices, stores them in newSet and tallies them in per-asset counters. DrawAll then issues one
 * instanced draw per non-empty array and resets the counters, so it must follow the placements it
 * is meant to show. PlaceBullet also flushes on its own when bulletLimit is reached, and the
 * static fields are shared by every bullet asset.
 */
using UnityEngine;
using Object = UnityEngine.Object;

[CreateAssetMenu]
public class SpawnableBullet : Spawnable {
    //add another bullet setting
    public SpawnableBullet[] palletes;
    public static int rng = 0;
    public static Color BulletColor = Color.white;
    public static float positionYScale = 0.1f;
    /// <summary>
    /// Size of every MatrixSet array and the flush point in PlaceBullet; 1023 matches the most
    /// instances one Graphics.DrawMeshInstanced call accepts.
    /// </summary>
    public static int bulletLimit = 1023;

    //bullet renderer
    public Mesh mesh;
    public Material material;
    public bool hasAlternate = true;
    public Material alternateMaterial;

    public Mesh trailMesh;
    public Material trailMaterial;
    public bool hasShadow = true;
    public bool hasTrail = true;
    public Mesh shadowMesh;
    public Material shadowMaterial;

    public float scaleOffset = 0;
    public float scaleOffsetTrail = 0;
    public bool isBillboard = true;
    public float animationRotation = 0;
    public bool hasRotationAnimation = false;
    public AudioClip fireSound;

    public Mesh hitMesh;
    public Material hitMaterial;

    public EntitySpawnerData trail;
    public EntitySpawnerData shadow;

    public float angleForward = 0;
    public bool hasExtraScale = false;
    public bool isButterfly = false;
    /// <summary>
    /// Counts calls to PlaceBullet since the last flush, including calls that return before storing
    /// anything; the four counters below are the filled lengths of the matching newSet arrays.
    /// </summary>
    private int bulletCount = 0;
    private int bulletCountNormal = 0;
    private int bulletCountTrail = 0;
    private int bulletCountShadow = 0;
    private int bulletCountAlternate = 0;

    //[visual effect]
    public float animationSpeed = 20;
    public float animationPulseSize = 10;
    public float animationPulseSizeScale = 0.25f;
    public Vector3 spinAnimation = new Vector3(0, 0, 1f);
    public Vector3 extraScale = Vector3.one;
    public bool addYZoom = true;
    public bool noAnimInOffset; //should not play animation when preview bullet

    public float trailSpeed = 5;
    public float scaleZ = 1;
    public float actionCountAnimationMultiply = 3;


    /// <summary>
    /// Entry 0 is this asset's own name and entry i+1 names palette i, so a selected index can be
    /// passed straight to GetSpawnableBullet.
    /// </summary>
    public string[] GetString_Bullets() {
        string[] s = new string[palletes.Length + 1];
        s[0] = displayName;
        for (int i = 0; i < palletes.Length; i++) {
            s[i + 1] = displayName + " " + palletes[i].displayName;
        }
        return s;
    }

    public SpawnableBullet GetSpawnableBullet(int i) {
        if (i == 0) return this;
        i--; //minus 1
        // Indices past the palette end fall back to this asset.
        if (i >= palletes.Length) return this;
        return palletes[i];
    }

    private MatrixSet newSet = new MatrixSet();
    /// <summary>
    /// Adds one bullet to the batch: a body matrix (normal or alternate), then trail and shadow
    /// matrices when enabled; previewOffset is used only by its magnitude.
    /// </summary>
    public void PlaceBullet(float multiplyFireSpeed, float previewOffset, Vector3 fireDirection, Vector3 position, bool isHittingCenter , int actionCount = 0, float speed = 1, bool isOffset = false, float animationBullet = 1) {
        isOffset = false;
        if (previewOffset < 0) {
            previewOffset = -previewOffset;
        }
        bulletCount++;
        // The check runs before anything is written, so on the 1023rd call the batch is drawn and
        // emptied first, and every array index stays below bulletLimit.
        if (bulletCount >= bulletLimit) {
            DrawAll();
        }
        float offsetFill = previewOffset;
        if (noAnimInOffset && offsetFill < 0) offsetFill = 0;

        Vector3 altPosition = position;
        altPosition.y = 0;
        float lengthFromCenter = altPosition.magnitude;

        //dont add shadow if it hit the boundary            
        bool hasDoShadow = true;
        // A bullet below ground inside the radius from Game.GetBoundaryLength is not drawn at all;
        // beyond that radius it is drawn without a shadow.
        if (position.y < 0) {
            if (lengthFromCenter < Game.GetBoundaryLength()) {
                return;
            }
            hasDoShadow = false;
        }

        float actionSecond = actionCount * actionCountAnimationMultiply;
        // The pulse stays within plus or minus animationPulseSizeScale (0.25 by default) and feeds
        // the body scale; actionCount shifts its phase by actionCountAnimationMultiply per action.
        float pulse = (float)(System.Math.Sin((animationBullet * 0.01f + actionSecond)  * animationPulseSize * animationSpeed) * animationPulseSizeScale);
        float yZoom = 0;

        Vector3 scale;
        if (isButterfly) {
            // Butterfly bullets flap on Z and bob in height; the yZoom computed here is never
            // applied to their scale.
            scale = new Vector3(scaleOffset, scaleOffset, pulse * scaleZ);
            position.y += pulse * 2;

            if (addYZoom) {
                yZoom = position.y * positionYScale;
            }
        }
        else {
            if (addYZoom) {
                // Bullets grow with height: at y = 10 with positionYScale 0.1, yZoom is 1 and each
                // axis grows by 1.
                yZoom = position.y * positionYScale;
            }
            if (hasExtraScale) {
                scale = new Vector3(scaleOffset + extraScale.x + pulse + yZoom, scaleOffset + extraScale.y + pulse + yZoom, extraScale.z + yZoom);
            } else {
                // With scaleOffset 0 and no pulse or height, this gives a unit scale of (1,1,1).
                scale = new Vector3(scaleOffset + 1 + pulse + yZoom, scaleOffset + 1 + pulse + yZoom, 1 + yZoom);
            }
        }

        speed *= this.trailSpeed;
        offsetFill *= speed;
        // Trail length grows with offset, speed and trailSpeed, and a nonzero fill under 1 is
        // raised to 1. Example: previewOffset 0.05, speed 1 and trailSpeed 5 give 0.25, which is
        // raised to 1, so the trail's Z scale becomes 2.
        if (offsetFill > 0 && offsetFill < 1) offsetFill = 1;

        Quaternion rotation;
        if (isBillboard) {
            rotation = Common.BillboardAngle();
            if (hasRotationAnimation) {
                // The spin angle grows linearly with animation time. With spinAnimation (0,0,1),
                // animationBullet 2 and animationRotation 90, the mesh turns 180 degrees about Z,
                // and angleForward then tilts it about X.
                var xyz = spinAnimation * (animationBullet + actionSecond) * this.animationRotation;
                xyz.x += angleForward;

                rotation *= Quaternion.Euler(xyz);
            }
            newSet.matrixNormal[bulletCountNormal] = Matrix4x4.TRS(position, rotation, scale * (!isOffset ? 1 : 2));
        } else {
            // Non-billboard bullets face back along their firing direction.
            rotation = Quaternion.LookRotation(-fireDirection, Vector3.up);
            if (hasRotationAnimation) {
                var xyz = spinAnimation * (animationBullet + actionSecond) * this.animationRotation;
                xyz.x += angleForward;

                rotation *= Quaternion.Euler(xyz);
            } else if (angleForward != 0) {
                rotation *= Quaternion.Euler(angleForward, 0, 0);
            }
            newSet.matrixNormal[bulletCountNormal] = Matrix4x4.TRS(position, rotation, scale * (!isOffset ? 1 : 2));
        }

        // A center hit moves the just-built matrix to the alternate array and leaves
        // bulletCountNormal unchanged, so the next call overwrites that normal slot.
        if (hasAlternate && isHittingCenter) {
            newSet.matrixAlternate[bulletCountAlternate] = newSet.matrixNormal[bulletCountNormal];
            bulletCountAlternate++;
        } else {
            bulletCountNormal++;
        }

        if (isOffset) {
            return;
        }

        // Trail and shadow share this scale: width comes from scaleOffset and length from
        // offsetFill.
        scale = new Vector3(scaleOffset + 1, 1, offsetFill * 2);
        bool needToMoveUpFirst = false;

        //drawTrail
        if (hasTrail) {
            const float Zoffset = 0.4f;

            // LookRotation needs a nonzero direction, so a stationary bullet points its trail
            // along +Z.
            if (fireDirection == Vector3.zero) {
                needToMoveUpFirst = true;
                fireDirection.z = 1;
            }

            rotation = Quaternion.LookRotation(-fireDirection, Vector3.up);

            // The trail sits 0.4 below the body; position keeps this drop, so the shadow's height
            // test below sees it too.
            position.y -= Zoffset;
            newSet.matrixTrail[bulletCountTrail] = Matrix4x4.TRS(position, rotation, scale);
            bulletCountTrail++;

            if (needToMoveUpFirst) {
                fireDirection.y = 0;
            }

            rotation = Quaternion.LookRotation(-fireDirection, Vector3.up);
        }

        //drawShadow
        if (hasDoShadow) {
            // The shadow lies flat, so only the horizontal part of the direction is used; firing
            // straight up or down, or a zero direction, falls back to +Z.
            fireDirection.y = 0;
            if (needToMoveUpFirst || fireDirection == Vector3.zero) {
                fireDirection.z = 1;
            }

            rotation = Quaternion.LookRotation(-fireDirection, Vector3.up);

            if (position.y > 0) {
                // Shadows shrink as the bullet climbs: at y = 25 the factor is 0.5, and from y =
                // 50 up no shadow is stored.
                float yDifference = 1 - position.y * 0.02f;
                if (yDifference < 0) return;
                scale *= yDifference;
            }

            // The shadow drops to a fixed ground height under the bullet's horizontal position.
            altPosition.y = -0.5f;
            newSet.matrixShadow[bulletCountShadow] = Matrix4x4.TRS(altPosition, rotation, scale);
            bulletCountShadow++;
        }
    }

    public void DrawAllClear() {
        bulletCount = 0;
        bulletCountNormal = 0;
        bulletCountTrail = 0;
        bulletCountShadow = 0;
        bulletCountAlternate = 0;
        newSet.Clear();
    }
    
    /// <summary>
    /// Draws first and then empties the batch, because DrawSet reads the counters; clearing first
    /// would draw nothing.
    /// </summary>
    public void DrawAll() {
        DrawSet(newSet);
        DrawAllClear();
    }

    /// <summary>
    /// When set, these replace the mesh and material for the normal and alternate bodies of every
    /// bullet asset, but not for shadows or trails.
    /// </summary>
    public static Mesh CustomBulletMesh;
    public static Material CustomBulletMeshMaterial;

    /// <summary>
    /// Issues up to four instanced draws in the order body, alternate body, shadow, trail, skipping
    /// any whose counter is zero; all use layer 12 with shadow casting and receiving off.
    /// </summary>
    private void DrawSet(MatrixSet set) {
        Mesh m; Material mat;

        m = mesh;
        if (CustomBulletMesh != null) m = CustomBulletMesh;

        mat = material;
        if (CustomBulletMeshMaterial != null) mat = CustomBulletMeshMaterial;

        var arr = set.matrixNormal;
        if (bulletCountNormal > 0) {
            Graphics.DrawMeshInstanced(m, 0, mat, arr, bulletCountNormal, null, UnityEngine.Rendering.ShadowCastingMode.Off, false, 12);
        }

        m = mesh;
        if (CustomBulletMesh != null) m = CustomBulletMesh;

        mat = alternateMaterial;
        if (CustomBulletMeshMaterial != null) mat = CustomBulletMeshMaterial;

        arr = set.matrixAlternate;
        if (bulletCountAlternate > 0) {
            Graphics.DrawMeshInstanced(m, 0, mat, arr, bulletCountAlternate, null, UnityEngine.Rendering.ShadowCastingMode.Off, false, 12);
        }



        m = shadowMesh;
        mat = shadowMaterial;

        arr = set.matrixShadow;
        if (bulletCountShadow > 0) {
            Graphics.DrawMeshInstanced(m, 0, mat, arr, bulletCountShadow, null, UnityEngine.Rendering.ShadowCastingMode.Off, false, 12);
        }


        m = trailMesh;
        mat = trailMaterial;

        arr = set.matrixTrail;
        if (bulletCountTrail > 0) {
            Graphics.DrawMeshInstanced(m, 0, mat, arr, bulletCountTrail, null, UnityEngine.Rendering.ShadowCastingMode.Off, false, 12);
        }
    }

    /// <summary>
    /// Holds four matrix buffers sized from bulletLimit when the set is created; later changes to
    /// bulletLimit do not resize them.
    /// </summary>
    public class MatrixSet {
        public Matrix4x4[] matrixNormal = new Matrix4x4[bulletLimit];
        public Matrix4x4[] matrixTrail = new Matrix4x4[bulletLimit];
        public Matrix4x4[] matrixShadow = new Matrix4x4[bulletLimit];
        public Matrix4x4[] matrixAlternate = new Matrix4x4[bulletLimit];

        public void Clear() {
        }
    }

    private void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, MaterialPropertyBlock properties) {
        UnityEngine.Graphics.DrawMesh(mesh, matrix, material, 0, null, 0, null, false, false, false);
    }

    /// <summary>
    /// Returns the body scale for one animation time, using the same sine pulse as PlaceBullet but
    /// with a fixed 0.25 amplitude and no height zoom or action offset.
    /// </summary>
    public Vector3 GetAnimationScale(float lifeExtra) {
        float pulse = (float)(System.Math.Sin(lifeExtra * this.animationPulseSize * this.animationSpeed) * 0.25f);
        return new Vector3(scaleOffset + 1 + pulse, scaleOffset + 1 + pulse, 1);
    }
}
