/*
 * Drifts a UI cloud horizontally in an endless loop. InitCloud records the start position, the
 * direction and the timing, StartCloud launches the movement coroutine, and ReleaseCloud stops it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
public class Cloud : MonoBehaviour {

    private float moveTime;
    private float delayTime;
    private bool toRight;
    private Vector2 endPos;
    private Vector2 startPos;

    public void InitCloud(float moveTime, float delayTime) {

        this.moveTime = moveTime;
        this.delayTime =delayTime;

        startPos = transform.localPosition;

    


        // A cloud left of the parent's origin travels right, and one at x 0 or beyond travels
        // left. For example, start x -300 ends at x 550, and start x 0 ends at x -550.
        toRight = (transform.localPosition.x < 0) ? true : false;
        endPos = new Vector2(((toRight) ? 550 : -550 ) , transform.localPosition.y);
    

    }

    public void ReleaseCloud() {
        StopAllCoroutines();
    }

    public void StartCloud() {
        StopAllCoroutines();
        StartCoroutine(MoveCloud());
    }

    private IEnumerator MoveCloud() {

        while(true) {
            transform.localPosition = startPos;
            yield return new WaitForSeconds(delayTime);
            
            float currTime = 0;
            while(currTime < moveTime) {
                currTime += Time.deltaTime;
                transform.localPosition = Vector2.Lerp(startPos, endPos, currTime / moveTime);
                yield return null;
            }

            transform.localPosition = endPos;

        }

        

    }
}
