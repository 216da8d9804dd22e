/*
 * Keeps the list of portals, starting from the objects tagged Portal, and mirrors its size in the
 * static PORTAL_COUNT. CreatePortal adds a portal at the gesture's center unless MAX_PORTAL_COUNT
 * portals already exist. RemovePortal animates out and unlists any portal that is not fixed.
 * HandlePortalEnter sends a drop out of another portal, or kills the drop when fewer than two
 * portals exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class PortalManager : MonoBehaviour {

    public static int PORTAL_COUNT = 0;
    public static int MAX_PORTAL_COUNT = 2;

	public Transform portal;
    private List<PortalMain> portals;

	void Start () {
        PORTAL_COUNT = 0;
        portals = new List<PortalMain> ();

        GameObject[] _portals = GameObject.FindGameObjectsWithTag ( "Portal" );

        foreach (GameObject portalObj in _portals)
        {
            portals.Add( portalObj.GetComponent<PortalMain>() );
        }

	}



    public void CreatePortal( DropMain _drop )
    {
        Debug.Log( "CREATE PORTAL in PortalManager" );
        // Fixed portals found in Start count toward the limit: with the default maximum of 2 and
        // one fixed portal, only one more can be created.
        if(portals.Count >= MAX_PORTAL_COUNT)
        {
            Debug.Log( "THERE ARE " + MAX_PORTAL_COUNT + " PORTALS. THAT IS MAX." );
            return;
        }

        Vector2 _v2D = _drop.gesture.GetCenter ();
        // The gesture center (x, y) maps to world (x, 1, y).
        Vector3 _v3D = new Vector3 ( _v2D.x,1.0f,_v2D.y );
        Transform portals_go = ( Instantiate(portal, _v3D, Quaternion.identity ) as Transform);
        portals.Add ( portals_go.GetComponent<PortalMain>() );

        portals[portals.Count - 1].SetUp ( _drop );

        PORTAL_COUNT = GetPortalsCount ();
    }

    public void HandlePortalEnter( PortalMain _portal , DropMain _drop )
    {
        if(portals.Count < 2)
        {
            _drop.Die ();
        }
        else
        {
            // Picks the first listed portal that differs from the entered one. Example: with A and
            // B listed and A entered, index 1 gives B.
            int _index = 0;
            for (; _index < portals.Count;_index++)
            {
                if(portals[_index] != _portal)
                    break;
            }



            _drop.ExitPortal ( portals[_index].transform.position );
        }
    }

    public int GetPortalsCount()
    {
        return portals.Count;

    }


    public void RemovePortal(PortalMain _portal)
    {
        Debug.Log ( "RemovePortal" );

        // Fixed portals are never animated out and stay in the list and the count.
        if(_portal.fixedPortal)
            return;


        _portal.Remove ();

        portals.Remove ( _portal );

        PORTAL_COUNT = GetPortalsCount ();
    }
}
