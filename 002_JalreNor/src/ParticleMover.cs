/*
 * Drives a particle system on behalf of a UI element. Start finds an OverlayParticleManager and
 * disables this component if there is none or its particles are off. Otherwise it caches the first
 * Canvas and this object's RectTransform, and optionally fires the effect UnityEvent once and
 * starts its timed repetition. Every action calls init first, which creates the psPrefab instance
 * once and parents it to the camera from the manager. Positions are worked out in canvas units
 * relative to the canvas transform, then converted by canvasVectorToCamera to camera-local units.
 * Coroutines move the instance along a circle or rectangle each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ParticleMover : MonoBehaviour {
    public GameObject psPrefab;
    public bool effectOnStart = true;
    public bool DrawOnBackgroundLayer;
    private Camera Cam;
    private OverlayParticleManager opManager;

    /// <summary>
    /// Seconds between repeated effect invocations; Start only begins repeating when this is above
    /// zero.
    /// </summary>
    public float ContinuousEffectWait;
    /// <summary>
    /// Multiplier on the element's rect size, used by the shape setup and path methods.
    /// </summary>
    public float scale = 1;
    /// <summary>
    /// Fraction of a lap where circle and square paths begin: 0.25 on the circle gives angle π/2,
    /// the top, and 0 on the square is the bottom-right corner.
    /// </summary>
    public float startPos;
    public bool clockwise;
    private GameObject canvas;
    private RectTransform rectT;


    private GameObject PsInstance;
    private ParticleSystem particles;
    public UnityEvent effect;

    public void Start () {
        opManager = FindObjectOfType<OverlayParticleManager>();
        // Returning here also skips the canvas and RectTransform caching below, and the other
        // methods depend on both.
        if(opManager == null || !opManager.enableParticleSystem)
        {
            this.enabled = false;
            return;
        }
        if (!opManager.Initilized)
        {
            opManager.init();
        }
        // Positions are measured from whichever Canvas this call returns first.
        canvas = FindObjectOfType<Canvas>().gameObject;
        rectT = GetComponent<RectTransform>();
        if(effectOnStart)
            InvokeEffect ();
        if(ContinuousEffectWait>0)
            startContinuousEffect();
    }
    private void setlayer()
    {
        if (DrawOnBackgroundLayer)
        {
            Cam = opManager.GetBgCamera();
        }
        else
        {
            Cam = opManager.getFgCamera();
        }
    }
    public void init()
    {
        // The instance is created only once, but setlayer and SetParent run on every call, so a
        // changed DrawOnBackgroundLayer takes effect on the next call.
        if (PsInstance == null)
        {
            PsInstance = Instantiate(psPrefab);
            particles = PsInstance.GetComponent<ParticleSystem>();
        }
        setlayer();
        PsInstance.transform.SetParent(Cam.transform);
    }
    public void InvokeEffect()
    {
        effect.Invoke ();
    }
    public void ShowParticles (int count = 10) {
        init ();
        particles.Emit (count);
    }

    public void PlayOnce () {
        init ();
        particles.loop = false;
        particles.Play ();
    }
    public void StartContinuousEmission () {
        init ();
        particles.loop = true;
        particles.Play ();
    }
    public void StartContinuousEmission (float duration) {
        init ();
        StartContinuousEmission ();
        // Stopping waits on accumulated Time.deltaTime, so it counts scaled game time.
        StartCoroutine (StopEmissonAfter (duration));
        
    }

    public void startContinuousEffect () {
        init ();
        // Each call starts another loop, so two calls fire the effect twice per wait.
        StartCoroutine (ContinuousEffect ());
        
    }
    private IEnumerator StopEmissonAfter(float duration)
    {
         float runTime = 0;
                                
        while (runTime < duration) {
            runTime += Time.deltaTime;
            yield  return null;
        }
        StopEmission ();
    }

    public void StopEmission () {
        particles.loop = false;
        particles.Stop ();
    }
     /// <summary>
     /// Runs until the coroutine is stopped. When the wait elapses, the effect fires once and the
     /// new wait starts on the next frame.
     /// </summary>
     private IEnumerator ContinuousEffect()
    {
        float runTime = 0;
        
        while (true) {
            runTime += Time.deltaTime;
            if (runTime < ContinuousEffectWait) {
                yield return  null;
            } else {
                // Resetting to zero drops any overshoot: with a 1 s wait and 0.3 s frames the
                // effect fires at 1.2 s, then counting starts again from zero.
                runTime = 0;
                InvokeEffect();
                yield return null;
            }
        }
    }
    
    public void setCenter()
    {
        init ();
        var shape = PsInstance.GetComponent<ParticleSystem>().shape;
        // With the shape module off, particles are emitted from the instance's own position.
        shape.enabled = false;
        PsInstance.transform.localScale = new Vector3(1,1,1);
        PsPos =  getPosOnCanvas();
    }
    public void ScaleToFit()
    {
        init ();
        Vector2 csOS = canvasVectorToCamera(new Vector2(scale*rectT.rect.width,scale*rectT.rect.height));
        PsInstance.transform.localScale = new Vector3(csOS.x,csOS.y,1);
    }
    public void moveCircle(float duration)
    {
        StartCoroutine(mvCircle(duration));
    }
    public void moveSquare(float duration)
    {
         StartCoroutine(mvSquare(duration));
    }
    private IEnumerator mvCircle(float duration)
    {
        float runTime = 0;
        while (runTime < duration) {
            runTime += Time.deltaTime;
            //use the smallest dimension of the element
            float radius = scale*(Mathf.Min(rectT.rect.width, rectT.rect.height)/2);
            float dir = (clockwise)? -1 : 1;
            // One full lap takes the duration, and the center is re-read every frame, so the path
            // follows the element if it moves.
            PsPos =  getPosOnCanvas() + pointOnCircle((startPos + dir*runTime/duration)*Mathf.PI*2)* radius;
            
            yield return null;
        }
        
    }
    private Vector2 pointOnCircle(float angRad)
    {
        
       return new Vector2(Mathf.Cos(angRad),Mathf.Sin(angRad));
    }
    private IEnumerator mvSquare(float duration)
    {
        float runtime = 0;
        // Share of the perimeter taken by one vertical side; for 200x100 it is 100/600 = 1/6.
        // Progress runs up the right side, left along the top, down the left side and right along
        // the bottom.
        float percentHeight = rectT.rect.height/((rectT.rect.width+rectT.rect.height)*2);
        float scaledWidth = rectT.rect.width*scale;
        float scaledHeight = rectT.rect.height*scale;
        // Bounds are fixed when the coroutine starts, so this path does not follow later movement.
        float xMax = getPosOnCanvas().x+ (scaledWidth/2);
        float yMax = getPosOnCanvas().y+ (scaledHeight/2);
        float xMin = getPosOnCanvas().x- (scaledWidth/2);
        float yMin = getPosOnCanvas().y- (scaledHeight/2);
        while (runtime < duration) {
            runtime += Time.deltaTime;
            Vector2 canvaspoint = new Vector2();
            float progress = startPos;
            if(clockwise)
            {
                progress+=1-(runtime/duration);
            }
            else
            {
                 progress+=(runtime/duration);
            }
            // One subtraction keeps progress within [0,1] only while startPos is within [0,1].
            if(progress>1)
            {
                progress--;
            }
            if(progress<percentHeight)
            {
                canvaspoint.x = xMax;
                // With ph = 1/6 and progress 1/12, InverseLerp gives 0.5, so the point is the
                // middle of the right side.
                canvaspoint.y = yMin+(scaledHeight*Mathf.InverseLerp(0,percentHeight,progress));
            }
            else if(progress<0.5)
            {
                canvaspoint.y = yMax;
                canvaspoint.x = xMax-(scaledWidth*Mathf.InverseLerp(percentHeight,0.5f,progress));
            }
            else if(progress<0.5+percentHeight)
            {
                canvaspoint.x = xMin;
                canvaspoint.y = yMax-(scaledHeight*Mathf.InverseLerp(0.5f,0.5f+percentHeight,progress));
            }
            else
            {
                canvaspoint.y = yMin;
                canvaspoint.x = xMin+(scaledWidth*Mathf.InverseLerp(0.5f+percentHeight,1,progress));

            }
            PsPos = canvaspoint;
            
            yield return null;
        }
        
    }
    private Vector2 PsPos
    {
        set{
            init();
        // Setting converts canvas units to camera-local units, then adds 1 on local z so the
        // instance sits one unit along the camera's forward axis.
        PsInstance.transform.localPosition = canvasVectorToCamera(value);
        PsInstance.transform.localPosition +=  new Vector3(0,0,1);
        }
    }
    public void setSquare(bool edge)
    {
        init ();
        var ps = PsInstance.GetComponent<ParticleSystem>();
        var shape = ps.shape;
        shape.enabled = true;
       
        if (edge)
        {
            shape.shapeType = ParticleSystemShapeType.Mesh;
            shape.meshShapeType = ParticleSystemMeshShapeType.Edge;
            ps.scalingMode = ParticleSystemScalingMode.Shape;
            // The quad is made only to supply a mesh for edge emission and is destroyed at once;
            // with scaling mode Shape, ScaleToFit's transform scale then sizes that mesh.
            var Perimeter = GameObject.CreatePrimitive(PrimitiveType.Quad);
            shape.mesh = Perimeter.GetComponent<MeshFilter>().mesh;
            Destroy(Perimeter);
            ScaleToFit();
        }
        else
        {
            // The box variant keeps the transform at unit scale and sizes shape.scale directly
            // instead.
            PsInstance.transform.localScale = new Vector3(1,1,1);
            shape.shapeType = ParticleSystemShapeType.Box;
            Vector2 camOs = canvasVectorToCamera(new Vector2(scale*rectT.rect.width,scale*rectT.rect.height));
            shape.scale = camOs;
        }
        PsPos =  getPosOnCanvas();
    }
    public void setCircle(bool edge = true)
    {
        init ();

        var ps = PsInstance.GetComponent<ParticleSystem>();
        PsInstance.transform.localScale = new Vector3(1,1,1);
    
        var shape = ps.shape;
        if (edge) {
            shape.shapeType = ParticleSystemShapeType.CircleEdge;

        } else {
            shape.shapeType = ParticleSystemShapeType.Circle;
           
        }
        shape.enabled = true;
        Vector2 camOS = canvasVectorToCamera(new Vector2(scale*rectT.rect.width,scale*rectT.rect.height));
        // The radius is half the smaller converted side, so the circle fits inside the element.
        shape.radius = Mathf.Min(camOS.x, camOS.y)/2;
        PsPos = getPosOnCanvas();

    }
    private Vector2 getPosOnCanvas()
    {
        Vector3 canCorner = canvas.transform.position;
        Vector3 objPos = transform.position;
        // Offset of this object from the canvas transform's position in world units, with z
        // dropped.
        return  objPos - canCorner;
    }
    
    private Vector2 canvasVectorToCamera(Vector2 canvasPoint)
    {
        //what percentage of the screen the canvas is: assumes the camera and canvas are on the same screen
        Rect canvasRect = canvas.GetComponent<RectTransform>().rect;
        // Scales each axis by the camera's viewport fraction over the canvas size and by the
        // orthographic view extent; with a canvas 1920 wide, viewport width 1, orthographicSize 5
        // and aspect 16/9, 960 becomes 0.5·10·1.78 ≈ 8.89.
        return new Vector2((canvasPoint.x * (Cam.rect.width/canvasRect.width)*Cam.orthographicSize*2* Cam.aspect),canvasPoint.y* (Cam.rect.height/canvasRect.height)*Cam.orthographicSize*2);
    }

}
