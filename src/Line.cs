/*
 * Moves a position along a list of node points by maxDistanceDelta per call, advancing or
 * reversing the node index according to mode, and sets stop and finish when the route ends.
 * Callers read the returned CurPos and NextNode to place and orient an object, and can pause,
 * resume, reset or re-target the route.
 */
using UnityEngine;
using System.Collections.Generic;

public class Line 
{
    public enum Mode { Once, PingPang, Loop }
    public Mode mode;
    public bool stop = false;
    public List<Vector3> NodeList;
    public int NextNode;
    public Vector3 CurPos;
    public bool end = false;
    public bool finish = false;
    private int direction = 1;
    public float maxDistanceDelta = 0.03f;
    public bool begain = true;
    public Line(GameObject[] nodes)
    {
        NodeList = new List<Vector3>();
        foreach(GameObject node in nodes)
        {
            NodeList.Add(node.transform.position);
        }
        // Movement starts toward node 1, so a route needs at least two nodes.
        NextNode = 1;
        begain = false;
    }

    // the npc does not adjust its position to match the curve!!!
    //it just moves toward the direction that is pointed to the next node.
    //so we need mimimize the distance between any two nodes.
    public Vector3 MoveToNextNode()
    {
        if (stop) return CurPos;
        CurPos = Vector3.MoveTowards(CurPos, NodeList[NextNode], maxDistanceDelta);
        // MoveTowards lands exactly on a node that lies within one step, so the distance drops to
        // 0 and the index moves on in that call.
        if (Vector3.Distance(CurPos, NodeList[NextNode]) < maxDistanceDelta)
        {
            GetNexNode();
        }
        return CurPos;
    }

    private void GetNexNode()
    {
        // Once stops at the last node, while PingPang and Loop turn back. At node 0, PingPang
        // stops and Once and Loop go forward, so Loop never finishes.
        if (NextNode == NodeList.Count - 1)
        {
            end = true;
            switch(mode)
            {
                case Mode.Once:
                    stop = true; finish = true;
                    break;
                case Mode.PingPang: direction = -1; NextNode += direction; break;
                case Mode.Loop:  direction = -1; NextNode += direction; break;
            }
        }
        else if (NextNode == 0)
        {
            begain = true;
            switch(mode)
            {
                case Mode.PingPang: stop = true; finish = true;
                    break;
                case Mode.Once: direction = 1; NextNode += direction; break;
                case Mode.Loop: direction = 1; NextNode += direction; break;
            }
        }
        else
        {
            NextNode += direction;
        }
    }

    public int GetClosedNode()
    {
        float cloestDis=0;
        int startNode,cloestNode;

        // Uses the nearer end node as a reference and picks the closest node on the same side of
        // CurPos as that end. Example: nodes at x=0, 2, 4 and CurPos x=3 make node 4 the
        // reference; nodes 0 and 2 lie behind, so 4 is chosen.
        if (Vector3.Distance(CurPos, NodeList[0]) >
            Vector3.Distance(CurPos, NodeList[NodeList.Count - 1]))
           startNode= NodeList.Count - 1; 
        else startNode=0;
        cloestNode = startNode;
         cloestDis=Vector3.Distance(CurPos,NodeList[startNode]);
         for (int i = 0; i < NodeList.Count; i++)
         {
             if (Vector3.Dot(NodeList[startNode] - CurPos, NodeList[i] - CurPos) > 0 &&
                 Vector3.Distance(CurPos, NodeList[i]) < cloestDis)
             {
                 cloestNode = i;
                 cloestDis = Vector3.Distance(CurPos, NodeList[i]);
             }
         }
        return cloestNode;
    }

    public void GetClosestEndNode(Vector3 pos)
    {
        int targetNode;
        if (Vector3.Distance(pos, NodeList[0]) >
            Vector3.Distance(pos, NodeList[NodeList.Count - 1]))
        { targetNode = NodeList.Count-1;direction = -1; }
        else { targetNode = 0; direction = 1; }

        // Steps inward from the nearer end until a raycast from pos to the node is unobstructed,
        // and makes that node the next target.
        while (Physics.Raycast(pos, NodeList[targetNode] - pos,
            Vector3.Distance(pos, NodeList[targetNode])))
            targetNode += direction;
        NextNode = targetNode;
    }

    public void Stop()
    {
        stop = true;
    }

    public void Resume()
    {
        stop = false;
    }
    internal void ResetPos()
    {
        // Restores the starting index and speed, but leaves the route stopped until Resume and
        // does not clear end or move CurPos.
        NextNode = 1;
        stop = true;
        begain = false;
        finish = false;
        direction = 1;
        maxDistanceDelta = 0.03f;
    }
}
