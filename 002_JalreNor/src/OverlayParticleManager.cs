using System;
using UnityEngine;
using Random = UnityEngine.Random;
using SRandom = System.Random;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;

public class OverlayParticleManager : MonoBehaviour
{
    public Transform BGparent;          // Object you attach the BG layer to.

    GameObject canvas;

    public Camera bgCam, foreCam;

    public bool Initilized { get { return initlized; } }
    bool initlized;

    public bool enableParticleSystem = true; //can disable

    public int renderTextureWidth = 1920;
    public int renderTextureHeight = 1080;

    private void Start()
    {
        init();
    }

    public void Enable()
    {
        gameObject.SetActive(true);
        enableParticleSystem = true;
        init();
    }

    public Camera GetBgCamera()
    {
        return bgCam;
    }

    public Camera getFgCamera()
    {
        return foreCam;
    }

    public void init()
    {
        if (!enableParticleSystem)
        {
            gameObject.SetActive(false);
            return;
        }

        // Enable calls init again, so this guard stops the layers and render textures from being
        // created twice. The enable check runs first, so a disabled manager is still deactivated
        // after it has initialised.
        if (initlized)
            return;



        // This takes whichever Canvas Unity finds first. A scene with no Canvas throws here.
        canvas = FindObjectOfType<Canvas>().gameObject;                     // find the main canvas

        if (BGparent == null)
            BGparent = canvas.GetComponent<RectTransform>();                // it assumes background particles are put in the background of the canvas

        var cams = GetComponentsInChildren<Camera>();                       // finds the cameras for forground and background

        foreach (Camera c in cams)
        {
            // Cameras are matched by exact object name. If a name is not found, that field keeps
            // its inspector value.
            if (c.gameObject.name == "ParticleCamera FG")
                foreCam = c;
            else if (c.gameObject.name == "ParticleCamera BG")
                bgCam = c;
        }

        // The BG layer is made first sibling so the canvas draws it before, and thus behind, the
        // other UI. The FG layer stays last sibling and draws on top.
        setUpLayer("BG", bgCam, BGparent, true);                            //sets up the render particles back drop layer
        setUpLayer("FG", foreCam, canvas.transform);                        //sets up the forground particles layer
        
        // This is set before the movers start, so Initilized already reads true while their Start
        // runs.
        initlized = true;



        // turns particle movements on once the layers are setup
        ParticleMover[] particleMovers = FindObjectsOfType<ParticleMover>();

        foreach (var p in particleMovers)
        {
            // Only the movers that turned themselves off are started here; the others run their
            // own Start, and starting them here too would run their effects twice.
            if (p.enabled) continue;
            p.enabled = true;
            p.Start();
        }


    }

    private void setUpLayer(string layerPrefix, Camera cam, Transform LayerParent, bool setToFirstSibling = false)       //sets up each layer
    {
        // The size comes from the fields, not the screen. The image stretches it to fill its
        // parent, so 1920x1080 shown in a 1280x720 window is scaled down. 24 is the depth buffer
        // bit count.
        var targetTexture = new RenderTexture(renderTextureWidth, renderTextureHeight, 24);                             //create each layers render texture
        targetTexture.name = layerPrefix + "ParticleRendererTexture";
        cam.targetTexture = targetTexture;                                                                              // assigns the render texture

        var newLayer = new GameObject(layerPrefix + "ParticleLayer", typeof(RawImage)).GetComponent<RectTransform>();       // create the particle image layer.
        newLayer.GetComponent<RawImage>().texture = targetTexture;                                                          // applies the layer texture
        newLayer.GetComponent<RawImage>().raycastTarget = false;                                                            // ensures ui interaction blocks are unaffected by the particle layers.


        newLayer.SetParent(LayerParent);                                                                                     // Parents the particle layer to the parent transform
        if (setToFirstSibling)
            newLayer.SetAsFirstSibling();                                                                                    // used for the Background layer              

        newLayer.anchorMax = Vector2.one;                                                                                    // positions the layer so it fills the window
        newLayer.anchorMin = Vector2.zero;
        newLayer.offsetMin = Vector2.zero;
        newLayer.offsetMax = Vector2.zero;
    }

}
