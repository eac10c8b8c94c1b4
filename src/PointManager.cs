/*
 * Handles one segment of a drawn line. DrawLine calls SetCollider once, which sizes and rotates a
 * box collider between two points and adds its length to the parent LineManager's cost. While
 * unrealized, touching a collider outside its own line fails the drawing, once per line. Once
 * realize is set, Update draws the segment and makes its collider solid.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointManager : MonoBehaviour
{
    public Material lineMaterial;
    private LineRenderer line;
    public bool realize;
    public Vector3 direction;
    public float width;
    public float cost;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(realize){
            Realize();
        }
    }

    public void SetCollider(Vector2 startPos, Vector2 endPos){
        gameObject.AddComponent<BoxCollider2D>();
        float x = Vector3.Distance(startPos, endPos);
        width = GameObject.Find("DrawingManager").GetComponent<DrawLine>().lineWidth;
        gameObject.GetComponent<BoxCollider2D>().size = new Vector3(x, width , 1);
        // With equal x values the division gives infinity, and Atan turns that into 90 degrees, a
        // vertical segment.
        float slope = Mathf.Abs(startPos.y - endPos.y) / Mathf.Abs(startPos.x - endPos.x);
        // The sign goes negative when the segment runs up-left or down-right, e.g. (0,0) to (1,-1)
        // gives -45 degrees.
        if(startPos.y < endPos.y && startPos.x > endPos.x || endPos.y < startPos.y && endPos.x > startPos.x){
            slope *= -1;
        }
        slope = Mathf.Rad2Deg * Mathf.Atan(slope);
        gameObject.transform.Rotate(0, 0, slope);
        cost = GetComponent<BoxCollider2D>().size.x;
        transform.parent.GetComponent<LineManager>().cost += cost;
    }

    private void Realize(){
        if(gameObject.GetComponent<LineRenderer>() == null){
            line = gameObject.AddComponent<LineRenderer>();
        }
        line.material = lineMaterial;
        line.SetWidth(width, width);
        line.SetVertexCount(2);
        // This is half the length rotated by the segment's angle, so the position minus and plus
        // it gives the two ends.
        direction = Quaternion.Euler(0, 0, transform.eulerAngles.z) * new Vector3(gameObject.GetComponent<BoxCollider2D>().size.x / 2.0f, 0, 0);
        line.SetPosition(0, new Vector3((transform.position - direction).x, (transform.position - direction).y, -1));
        line.SetPosition(1, new Vector3((transform.position + direction).x, (transform.position + direction).y, -1));
        transform.gameObject.layer = LayerMask.NameToLayer("Object");
        GetComponent<BoxCollider2D>().isTrigger = false;
    }
    void OnTriggerEnter2D(Collider2D other){
        if(!transform.parent.GetComponent<LineManager>().collisionCheck){
            if(other.transform.parent != transform.parent){
                GameObject.Find("DrawingManager").GetComponent<DrawLine>().DrawingFail();
                transform.parent.GetComponent<LineManager>().collisionCheck = true;
            }
        }
    }
}
