/*
 * Shows an integer as TextMesh text at sorting order 6 on the "Ragdoll" layer, which UpdateLayer
 * can change.
 */
using UnityEngine;

public class RagdollNumber : MonoBehaviour
{
    private TextMesh m_text;
    private Renderer m_renderer;

    private void Awake()
    {
        m_renderer = GetComponent<Renderer>();

        m_renderer.sortingOrder = 6;
        m_renderer.sortingLayerName = "Ragdoll";
    }

    // update number sorting
    public void UpdateLayer( string name, int id )
    {
        m_renderer.sortingOrder = id;
        m_renderer.sortingLayerName = name;
    }

    // update number text
    public void UpdateNumber( int n )
    {
        m_text = GetComponent<TextMesh>();

        // Concatenating with an empty string turns n into its decimal text.
        m_text.text = string.Empty + n; 
    }
}
