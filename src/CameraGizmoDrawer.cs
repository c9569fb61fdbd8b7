/*
 * Draws the camera's view volume in the Scene view in the chosen color: a wire box for
 * orthographic cameras and a frustum otherwise.
 */
using UnityEngine;

/// <summary>
/// Cameraコンポーネントの視野範囲を可視化するGizmoを描くスクリプト。
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CameraGizmoDrawer : MonoBehaviour
{
    public Color gizmosColor = Color.gray;

    private void OnDrawGizmos()
    {
        float fieldOfView = this.GetComponent<Camera>().fieldOfView;
        float orthographicSize = this.GetComponent<Camera>().orthographicSize;
        float farClipPlane = this.GetComponent<Camera>().farClipPlane;
        float nearClipPlane = this.GetComponent<Camera>().nearClipPlane;
        float aspect = this.GetComponent<Camera>().aspect;

        Color originalColor = Gizmos.color;
        Gizmos.color = gizmosColor;

        // MatrixをCameraのTransformで初期化
        // 拡縮はアスペクト比を考慮して初期化しておく
        Matrix4x4 originalGizmosMatrix = Gizmos.matrix;
        // Scaling x by aspect widens everything drawn, so aspect 1.5 with orthographicSize 5 gives
        // a box 15 by 10 units. For the same reason the frustum call passes aspect 1.
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(aspect, 1.0f, 1.0f));

        // The box is centered halfway between the clip planes: near 0.3 and far 1000 give a depth
        // of 999.7 centered at z 500.15.
        if (GetComponent<Camera>().orthographic)
        {
            // 正射影での視野範囲
            // 底面の大きさはorthographicSizeの2倍。
            Gizmos.DrawWireCube(new Vector3(0.0f, 0.0f, (farClipPlane - nearClipPlane) / 2.0f + nearClipPlane),
                                new Vector3(orthographicSize * 2.0f, orthographicSize * 2.0f, farClipPlane - nearClipPlane));
        }
        else
        {
            // 透視図法での視錐台
            Gizmos.DrawFrustum(Vector3.zero, fieldOfView, farClipPlane, nearClipPlane, 1);
        }
        // Restoring the color and matrix keeps other gizmos from inheriting this camera's
        // transform.
        Gizmos.color = originalColor;
        Gizmos.matrix = originalGizmosMatrix;
    }
}
