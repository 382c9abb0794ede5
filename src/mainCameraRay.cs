/*
 * Makes the camera follow zhua. Start records the camera's offset and zhua's starting height. Each
 * frame the camera eases toward zhua's x and z at that height, plus the offset, while turning to
 * face zhua.
 */
using UnityEngine;

public class mainCameraRay : MonoBehaviour
{

    public GameObject zhua;
    private Vector3 offset;
    private Transform target;
    public float speed = 2f;

    private Vector3 pos;
    private  float DeY;
    // Start is called before the first frame update
    void Start()
    {
        offset = transform.position - zhua.transform.position;
        DeY=zhua.transform.position.y;
        target = zhua.transform;
    }

    // Update is called once per frame
    void Update()
    {
        pos = new Vector3(target.position.x ,DeY,target.position.z) + offset;
        // At speed 2 and 60 fps, each frame closes about 3% of the remaining gap.
        transform.position = Vector3.Lerp(transform.position, pos, speed * Time.deltaTime);

        Quaternion tempQu=Quaternion.LookRotation(target.position - transform.position);
        transform.rotation=Quaternion.Slerp(transform.rotation, tempQu, speed * Time.deltaTime);
    }
}
