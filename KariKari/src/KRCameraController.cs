/*
 * Fits the camera once to the screen against a 640x960 portrait base, either boxing the view with
 * black bars or widening it on taller screens, then removes this component, so later resolution
 * changes are not followed.
 */
using UnityEngine;

public class KRCameraController : MonoBehaviour {
    public enum CLIP_MODE
    {
        BLACK_RECT,
        SHOW_OUT_OF_CAM
    }
    public static float BASE_WIDTH = 640.0F;
    public static float BASE_HEIGHT = 960.0F;
    public static int DEFAULT_FIELD_OF_VIEW = 60;
    public static float DEFAULT_ORTHOGRAPHIC_SIZE = 1.0F;

    public CLIP_MODE clipMode = CLIP_MODE.SHOW_OUT_OF_CAM;

    void Awake()
    {
        var camera = gameObject.GetComponent<Camera>();

        float baseAspect = BASE_HEIGHT / BASE_WIDTH;
        float screenAspect = (float)Screen.height / (float)Screen.width;

        camera.fieldOfView = DEFAULT_FIELD_OF_VIEW;
        camera.orthographicSize = DEFAULT_ORTHOGRAPHIC_SIZE;
        camera.rect = new Rect(0.0F, 0.0F, 1.0F, 1.0F);

        switch (clipMode)
        {
            case CLIP_MODE.BLACK_RECT:
                // Aspects are height over width, base 1.5: a 768x1024 screen (1.333) is wider and
                // gets a rect of width 0.889 at x 0.056, while 1080x1920 (1.778) gets height 0.844
                // at y 0.078.
                if (baseAspect > screenAspect)
                {
                    float clipedAspect = screenAspect / baseAspect;
                    camera.rect = new Rect((1.0F - clipedAspect) * 0.5F, 0.0F, clipedAspect, 1.0F);
                }
                else
                {
                    float clipedAspect = baseAspect / screenAspect;
                    camera.rect = new Rect(0.0F, (1.0F - clipedAspect) * 0.5F, 1.0F, clipedAspect);
                }

                break;

            case CLIP_MODE.SHOW_OUT_OF_CAM:
                float aspectRevision = screenAspect / baseAspect;
                // Only taller screens change: at 1080x1920 the factor is 1.185, giving field of
                // view 68.77 (the tangent of its half grows by the factor) and orthographic size
                // 1.185, while wider screens keep the defaults and show more at the sides.
                if (baseAspect <= screenAspect)
                {
                   camera.fieldOfView = 2f * Mathf.Atan(Mathf.Tan(DEFAULT_FIELD_OF_VIEW * 0.5f * Mathf.Deg2Rad) * aspectRevision) * Mathf.Rad2Deg;
                   camera.orthographicSize = DEFAULT_ORTHOGRAPHIC_SIZE * aspectRevision;
                }
                break;
        }

        Destroy(this);
    }
}
