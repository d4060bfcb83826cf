/*
 * Builds a single quad mesh sized to the main camera's orthographic view, centred on this object's
 * origin, and assigns it to the object's MeshFilter.
 */
using UnityEngine;

public class BloodMesh : MonoBehaviour 
{
    void Start()
    {

        Vector3[] newVertices = new Vector3[4];
        int[] newTriangles = new int[6];
        Vector2[] newUV = new Vector2[4];

        // With orthographicSize 5 and aspect 16/9, height is 10 and width is about 17.78, so the
        // corners sit at x ±8.89, y ±5.
        float height = 2f * Camera.main.orthographicSize;
        float width = 2f * Camera.main.orthographicSize * Camera.main.aspect;
        newVertices[0] = new Vector3(-width / 2, -height / 2, 0);
        newVertices[1] = new Vector3(-width / 2, height / 2, 0);
        newVertices[2] = new Vector3(width / 2, height / 2, 0);
        newVertices[3] = new Vector3(width / 2, -height / 2, 0);
        // Two triangles (0-1-2 and 0-2-3) share the diagonal from bottom-left to top-right, wound
        // clockwise as seen from the camera's side, which Unity renders as front faces.
        newTriangles[0] = 0;
        newTriangles[1] = 1;
        newTriangles[2] = 2;
        newTriangles[3] = 0;
        newTriangles[4] = 2;
        newTriangles[5] = 3;
            // UV
            newUV[0] = new Vector2(0, 0);
            newUV[1] = new Vector2(0, 1);
            newUV[2] = new Vector2(1, 1);
            newUV[3] = new Vector2(1, 0);
            Mesh mesh = new Mesh();
            mesh.vertices = newVertices;
            mesh.triangles = newTriangles;
            mesh.uv = newUV;
            // Needs a MeshFilter on the same object.
            gameObject.GetComponent<MeshFilter>().mesh = mesh;
        }
}
