/*
 * Draws a row of dots that fills from the left to show a count, such as the bought upgrades of one
 * category.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradesProgressor : MonoBehaviour {

    public GameObject m_dotPrefab;

    Color OPENED_COLOR = new Color(0f, 1f, 1f);
    Color CLOSED_COLOR = new Color(0f, 0f, 0f);
    private const int MAX_DOTS_IN_LINE = 8;

    private bool m_isFull;

    public int m_maxDots = 5;
    public float size = 20f;
    public float space = 4f;

    List<GameObject> m_dots = new List<GameObject>();

    /// <summary>
    /// Builds m_maxDots dots, 8 to a row. From index 8 on, each dot moves to a second row, shifted
    /// left by 8 steps and down one row. With size 20 and space 4, dot 9 sits at x 24, y -24.
    /// </summary>
    void Start() {
        for (int i = 0; i < m_maxDots; i++) {
            var offsetX = 0f;
            var offsetY = 0f;
            if (i >= MAX_DOTS_IN_LINE) {
                offsetX = MAX_DOTS_IN_LINE * (size + space);
                offsetY = size + space;
            }
            var pos = new Vector3((i*(size + space)) - offsetX, -offsetY, 0);
           
            GameObject newDot = Instantiate(m_dotPrefab, pos, new Quaternion(), transform);
            RectTransform rect = newDot.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(size, size);

            newDot.transform.localPosition = pos;
            
            m_dots.Add(newDot);
        }

        SetProgress(0);
    }

    /// <summary>
    /// Colors the first progress dots as opened. m_isFull stays true only if no dot was left
    /// closed, so before Start has built any dots it reports full.
    /// </summary>
    public void SetProgress(int progress) {
        m_isFull = true;
        for (int i = 0; i < m_dots.Count; i++) {
            if (i < progress) {
                m_dots[i].transform.Find("quad").GetComponent<Image>().color = OPENED_COLOR;
            } else {
                m_isFull = false;
                m_dots[i].transform.Find("quad").GetComponent<Image>().color = CLOSED_COLOR;
            }
        }
    }

    public bool IsFull() {
        return m_isFull;
    }
}
