/*
 * This moves the camera rig from input each frame unless the game is paused through timeScale 0.
 * Axis input pans, the scroll wheel zooms, and a middle-mouse drag slides the rig. X and Z are
 * then clamped to the configured bounds. AssignValues finds the child Camera and the current mouse
 * and keyboard at Start, after a load, and whenever the camera reference is null.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using ZSerializer;

public class CameraMovement : PersistentMonoBehaviour
{
    [SerializeField] private float scrollSpeed = 10f;
    [SerializeField] private float dragSpeed = 10f;
    [SerializeField] private float cameraMoveSpeed = 10f;
    Vector2 previousMousePosition;
    [SerializeField] private float rotationSpeed;

    private float horizontalInput;
    private float verticalInput;

    [SerializeField] private Camera mainCamera;

    [SerializeField] private float minZposition;
    [SerializeField] private float maxZposition;

    [SerializeField] private float minXposition;
    [SerializeField] private float maxXposition;

    /// <summary>
    /// These initializers are replaced in AssignValues, so the devices are re-read after loading.
    /// </summary>
    private Mouse mouse = Mouse.current; //for mouse changes
    private Keyboard keyboard = Keyboard.current; //for keyboard changes

    void Start()
    {
        AssignValues();
    }

    public override void OnPostLoad()
    {
        AssignValues();
    }

    void AssignValues()
    {
        mainCamera = GetComponentInChildren<Camera>();
        mouse = Mouse.current;
        keyboard = Keyboard.current;
    }

    // Update is called once per frame
    void Update()
    {
        if (mainCamera == null)
        {
            AssignValues();
        }

        // While paused, every input is skipped, including the update of previousMousePosition.
        if (Time.timeScale != 0)
        {
            horizontalInput = Input.GetAxis("Horizontal");
            verticalInput = Input.GetAxis("Vertical");

            transform.Translate(Vector3.forward * Time.deltaTime * verticalInput * cameraMoveSpeed);
            transform.Translate(Vector3.right * Time.deltaTime * horizontalInput * cameraMoveSpeed);

            if (mainCamera.orthographic)
            {
                // Orthographic size has a floor of 1. The perspective field of view below has no
                // limit.
                mainCamera.orthographicSize -= Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;

                if (mainCamera.orthographicSize < 1f)
                {
                    mainCamera.orthographicSize = 1f;
                }
            }
            else
            {
                mainCamera.fieldOfView -= Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
            }

            if (mouse.middleButton.isPressed)
            {
                // The delta is measured from the position stored on the previous frame. It is
                // negated, so dragging right moves the rig left and the scene follows the cursor.
                Vector3 delta = mouse.position.ReadValue() - previousMousePosition;
                transform.Translate(-delta.x * dragSpeed * Time.deltaTime, 0f, -delta.y * dragSpeed * Time.deltaTime);
            }

            // Clamping runs after all movement, so neither pan nor drag can leave the bounds.
            if (transform.position.z < minZposition)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, minZposition);
            }
            if (transform.position.z > maxZposition)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, maxZposition);
            }

            if (transform.position.x > maxXposition)
            {
                transform.position = new Vector3(maxXposition, transform.position.y, transform.position.z);
            }
            if (transform.position.x < minXposition)
            {
                transform.position = new Vector3(minXposition, transform.position.y, transform.position.z);
            }


            // Because this is skipped while paused, the first drag after unpausing measures from
            // the position before the pause.
            previousMousePosition = Input.mousePosition;
        }
    }
}
