/*
 * Pairs lasers in the order they are added to one static list. Adding A and then B links each to
 * the other and makes B main; a third laser C waits unpaired.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniLaserManager : MonoBehaviour {
    static List<GameObject> m_arrLasers = new List<GameObject>();

    void Start() {

    }

    void Update() {

    }

    public static void AddLaser(GameObject _laser) {
        if ((m_arrLasers.Count % 2 != 0)) {
            m_arrLasers[m_arrLasers.Count - 1].GetComponent<MiniLaser>().connectedLaser = _laser;
            _laser.GetComponent<MiniLaser>().connectedLaser = m_arrLasers[m_arrLasers.Count - 1];
            _laser.GetComponent<MiniLaser>().SetAsMain();
        }

        m_arrLasers.Add(_laser);
    }

    public static void RemoveLaser(GameObject _laser) {
        m_arrLasers.Remove(_laser);
    }

    /// <summary>
    /// An odd count means the last laser is still waiting for a partner.
    /// </summary>
    public static bool needLaser() {
        if ((m_arrLasers.Count % 2) == 0) {
            return false;
        }
        return true;
    }
}
