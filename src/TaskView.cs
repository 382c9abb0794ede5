using UnityEngine;

public class TaskView : MonoBehaviour
{
    public GameObject taskNode;
    public GameObject taskNode2;
    public GameObject taskNode3;

    // Start is called before the first frame update
    void Start()
    {
        // Hands this view's three task nodes to TaskControl once the scene starts.
        TaskControl.Instance.Init(this);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
