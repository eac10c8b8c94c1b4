/*
 * Turns mouse drags into physical line objects. A press over a collider goes to CostReturn, which
 * refunds and deletes drawn lines; a press on empty space goes to DrawingStart, which creates a
 * new named line object. While isDrawing, Drawing adds a collider segment on each frame the
 * pointer moves and charges its length to the DrawingButton gauge. It fails on a foreign collider
 * or an overdrawn gauge. On release, DrawingEnd gives the line a Rigidbody2D and sets every
 * segment to realize, or destroys an empty or failed line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DrawLine : MonoBehaviour
{
    public GameObject pointObject;
    public Material lineMaterial;
    public Material[] materials;
    public float lineWidth;
    public float lineLength;
    private int lineIndex;
    LineRenderer line;
    public GameObject lineObject;
    private List<Vector2> pointList;
    private Vector2 pointStartpos;
    private Vector2 pointEndpos;
    public bool isDrawing;
    private bool isuiTouch;
    private Vector2 mousePosition;
    GameObject drawingButton;
    float drawinggaugeTotal;
    private int drawState; //drawState = 1 in Drawing, = 0 out of Drawing

    // Start is called before the first frame update
    void Start()
    {
        isDrawing = false;
        lineSetting();
        isuiTouch = false;
        drawingButton = GameObject.Find("DrawingButton");
        lineLength = 0f;
    }

    // Update is called once per frame
    void Update()
    {   
        // Reapplies lineMaterial to the preview renderer each frame, so the swaps made in Drawing
        // and DrawingFail show up.
        if(transform.GetComponent<LineRenderer>()){
            transform.GetComponent<LineRenderer>().material = lineMaterial;
        }

        if(Input.GetMouseButtonDown(0))
        {
            //マウスを押した位置にオブジェクトが「ない」場合
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero-length ray only reports a collider overlapping the pointer itself.
            RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector2.zero, 0);
            if(hit.transform != null)
            {
                CostReturn(hit.transform.gameObject);
            }
            else
            {
                DrawingStart();
            }
        }

        if(Input.GetMouseButtonUp(0) && drawState == 1){
            DrawingEnd();
        }
        
        if(isDrawing){
            Drawing();
        }
    }

    private void lineSetting(){
        line = gameObject.AddComponent<LineRenderer>();
        line.material = lineMaterial;
        line.SetWidth(lineWidth, lineWidth);
        line.SetVertexCount(0);
        lineIndex = 0;
        pointList = new List<Vector2>();
    }
    void DrawingStart(){
        drawState = 1;
        // A press over a UI element draws nothing; isuiTouch keeps DrawingEnd from destroying
        // anything on that release.
        if(!EventSystem.current.IsPointerOverGameObject()){
            isuiTouch = false;
            drawinggaugeTotal = 0;
            isDrawing = true;
            lineLength = 0f;
            line.material.color = Color.white;
            // The index gives each line a unique name, which Drawing uses to find it as the parent
            // of new segments.
            lineIndex += 1;
            lineObject = new GameObject();
            lineObject.AddComponent<LineManager>();
            lineObject.name = lineIndex.ToString();
            lineObject.tag = "Line";
            pointList.Clear();
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pointStartpos = mousePosition;
        }else{
            isuiTouch = true;
        }
    }
    void Drawing(){
        mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pointEndpos = mousePosition;
        if(pointStartpos != pointEndpos){
            lineMaterial = materials[1];
            RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector2.zero, 0);
            // Segments of the current line are its children, so crossing them is allowed; any
            // other collider fails the stroke.
            if(hit.collider != null && hit.collider.transform.parent != lineObject.transform){
                DrawingFail();
            }else{
                pointList.Add(mousePosition);
                line.SetVertexCount(pointList.Count);
                line.SetPosition(pointList.Count - 1, new Vector3(pointList[pointList.Count - 1].x, pointList[pointList.Count - 1].y, -1));
                // Each segment sits at the midpoint of the previous and current pointer positions,
                // e.g. (0,0) and (2,0) give (1,0).
                GameObject instdrawingPoint = Instantiate(pointObject, new Vector3((pointStartpos + pointEndpos).x / 2.0f, (pointStartpos + pointEndpos).y / 2.0f, 0), Quaternion.identity);
                instdrawingPoint.transform.parent = GameObject.Find(lineIndex.ToString()).transform;
                instdrawingPoint.transform.name = "Point " + pointList.Count.ToString();
                instdrawingPoint.AddComponent<PointManager>();
                instdrawingPoint.GetComponent<PointManager>().SetCollider(pointStartpos, pointEndpos);
                instdrawingPoint.GetComponent<BoxCollider2D>().isTrigger = true;
                // SetCollider sizes the collider width to the segment's length, so lineLength sums
                // the stroke's length.
                lineLength += instdrawingPoint.GetComponent<BoxCollider2D>().size.x;
                instdrawingPoint.GetComponent<PointManager>().lineMaterial = materials[0];
                pointStartpos = mousePosition;
                // The stroke's running cost is kept so DrawingFail can refund all of it, including
                // a segment that pushed the gauge below zero.
                drawinggaugeTotal += instdrawingPoint.GetComponent<PointManager>().cost;
                drawingButton.GetComponent<DrawingButton>().drawingGauge -= instdrawingPoint.GetComponent<PointManager>().cost;
                if(drawingButton.GetComponent<DrawingButton>().drawingGauge < 0){
                    DrawingFail();
                }
            }
        }
    }
    private void DrawingEnd(){
        if(isDrawing){
            isDrawing = false;
            if(lineObject.transform.childCount > 0){
                lineObject.gameObject.AddComponent<Rigidbody2D>();
                // Mass equals total length, e.g. segments of 0.5, 0.5 and 1 give mass 2.
                lineObject.gameObject.GetComponent<Rigidbody2D>().mass = lineLength;
                lineObject.transform.gameObject.layer = LayerMask.NameToLayer("Object");
                for(int i = 0; i <= lineObject.transform.childCount - 1; i++){
                    lineObject.transform.GetChild(i).gameObject.GetComponent<PointManager>().realize = true;
                }
                // Dropping the reference keeps a later release from destroying the finished line.
                lineObject = null;
            }else{
                if(!isuiTouch && !EventSystem.current.IsPointerOverGameObject()){
                    Destroy(lineObject);
                }
            }
        }else{
            // After a failed stroke isDrawing is already false but lineObject still refers to the
            // line, so release destroys it and its segments.
            if(!isuiTouch && !EventSystem.current.IsPointerOverGameObject() && lineObject != null){
                    Destroy(lineObject);
            }
        }
        line.SetVertexCount(0);
    }

    public void DrawingFail(){
        isDrawing = false;
        lineMaterial = materials[2];
        drawingButton.GetComponent<DrawingButton>().drawingGauge += drawinggaugeTotal;
    }

    private void CostReturn(GameObject other){
        drawState = 0;
        if(other.GetComponent<LineManager>()){
            // Refunds half the line's cost, e.g. cost 4 returns 2.
            drawingButton.GetComponent<DrawingButton>().drawingGauge += other.GetComponent<LineManager>().cost / 2;
            Destroy(other);
        }
    }
}
