/*
 * A first-person player controller reads keyboard and mouse in Update into target directions,
 * rotations and a fire flag. While the player is alive, FixedUpdate turns these into smoothed
 * movement, shooting and HUD feedback. Weapons come from the inspector-filled weapons array and
 * are gated by a ten-slot ownership table whose slots 1–9 persist in PlayerPrefs; slot 0 is always
 * owned and is the fallback when ammo runs short. TakeDamege, GetLife, GetAmmo and Shot change
 * life and ammo, and ControlGraphics maps them onto bar texture offsets. ChangeWeapon sets the
 * colours and symbol the graphics fade toward.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSController : MonoBehaviour {

    public GameObject deathObj;

    /// <summary>
    /// When set, Start wipes all PlayerPrefs before loading, so only the base weapon is owned.
    /// </summary>
    [Header("SAVE")]
    public bool RESETSAVE;

    [Header("SAVE")]
    public Camera myCamera;

    //COMABT
    [Header("Combat")]
    public Transform shotPoint;
    
    /// <summary>
    /// Serializable so the array can be filled in the inspector. cooldown is in seconds because
    /// HandleCombat adds fixedDeltaTime to currentCooldown, and ammoConsume is taken from
    /// currentAmmo per shot.
    /// </summary>
    [System.Serializable]
    public struct Weapon
    {
        public string name;
        public float cooldown;
        public float damage;
        public float ammoConsume;
        public Texture symbolTexture;
        public GameObject projectile;
        public float projectileSpeed;
        public string shotSound;
    }

    public Weapon[] weapons;

    public int currentWeapon;
    /// <summary>
    /// Seconds since the last shot, held at the weapon's cooldown once recharged; ControlGraphics
    /// relies on that exact value.
    /// </summary>
    public float currentCooldown;

    /// <summary>
    /// Set on mouse press and cleared on release, so holding the button fires again each time the
    /// cooldown allows.
    /// </summary>
    public bool isPressingShotButton;

    Ray shotRay;
    RaycastHit shotHit;
    public LayerMask shotMask;

    bool isAlive;

       



    //MOVEMENT AND CAMERA
    [Header("Movement Properties")]
    public float movementSpeed;
    public float movementAcceleration;

    [Header("Camera Properties")]
    public float cameraHorizontalSpeed;
    public float cameraVerticalSpeed;
    public float cameraAcceleration;

    /// <summary>
    /// Accumulated mouse yaw and pitch in degrees; yaw is unbounded, while pitch is clamped to
    /// minXRotation..maxXRotation in GetInput.
    /// </summary>
    float currentYRotation;
    float currentXRotation;

    float maxXRotation = 45;
    float minXRotation = -40;

    /// <summary>
    /// Target and smoothed values for camera pitch and body yaw; HandleMovement eases each current
    /// value toward its final one.
    /// </summary>
    Vector3 camCurrentRotation = Vector3.zero;
    Vector3 camFinalRotation = Vector3.zero;

    Vector3 characterCurrentRotation = Vector3.zero;
    Vector3 characterFinalRotation = Vector3.zero;

    //GRAPHICS
    [Header("Graphic Properties")]
    public GameObject handPivot;
    public Transform[] points;
    public Animator handAnimator;
    public GameObject symbolMesh;
    Material symbolMaterial;
    public GameObject handMesh;
    Material handMaterial;
    public Texture[] symbols;
    public Color[] symbolColors;
    Color targetColor;
    Color currentColor;
    float currentAlpha;
    /// <summary>
    /// The hand's vein glow runs from vainColor1, transparent black, to vainColor2, the weapon
    /// colour at alpha 0.3, as the cooldown recharges.
    /// </summary>
    Color vainColor1;
    Color vainColor2;
    Color currentVainColor;

    public GameObject[] shotParticles;
    public GameObject lifeBarMatMesh;
    public GameObject ammoBarMatMesh;
    Material lifeBarMat;
    Material ammoBarMat;
    float currentLifeBarValue;
    float currentAmmoBarValue;


    /// <summary>
    /// Symbol tint whose alpha follows currentAlpha, reset to 0 by each shot and eased back toward
    /// targetAlpha.
    /// </summary>
    Color currentFadeColor = Color.white;
    float targetAlpha = 1;

    /// <summary>
    /// Four directional hit markers: 0 front, 1 behind, 2 left, 3 right, as chosen in TakeDamege.
    /// </summary>
    public Image[] damageIndicators;
    public Color damageColor;
    public Color noDamageColor;

    //LIFE 
    public float maxLife = 100;
    public float currentLife = 100;

    public float maxAmmo = 100;
    public float currentAmmo = 100;

    //WEAPONS

    bool[] haveWeapon = new bool[10];

    
    


    CharacterController move;
    Transform cameraTransform;
    Vector3 movementDirection;
    Vector3 finalMovementDirection;
        
    // Use this for initialization
    void Start () {
        // Destroys any object named MenuMusic so its music does not carry into gameplay.
        if(GameObject.Find("MenuMusic"))
        {
            Destroy(GameObject.Find("MenuMusic"));
        }

        SoundManager.Instance.PlaySound(string.Empty, Vector3.zero, 0, 0);

        isAlive = true;

        for(int i = 0; i < 4; i++)
        {
            damageIndicators[i].color = noDamageColor;
        }
        if (RESETSAVE)
        {
            PlayerPrefs.DeleteAll();
        }
        // Slot 0 is set here because Load only turns slots 1–9 on and never stores slot 0.
        haveWeapon[0] = true;
        Load();
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        // Bars start at offset 0 and are set from life and ammo on the first FixedUpdate.
        currentLifeBarValue = 0;
        currentAmmoBarValue = 0;
        // .material gives each renderer its own instance, so colour and offset changes here stay
        // on this object.
        lifeBarMat = lifeBarMatMesh.GetComponent<Renderer>().material;
        ammoBarMat = ammoBarMatMesh.GetComponent<Renderer>().material;
        lifeBarMat.SetColor("_EmissionColor", Color.green);
        ammoBarMat.SetColor("_EmissionColor", Color.red);
        lifeBarMat.SetColor("_Color", Color.green);
        ammoBarMat.SetColor("_Color", Color.red);
        symbolMaterial = symbolMesh.GetComponent<Renderer>().material;
        handMaterial = handMesh.GetComponent<Renderer>().material;
        vainColor1 = new Color(0, 0, 0, 0);
        move = GetComponent<CharacterController>();
        cameraTransform = transform.Find("Camera").transform;
        // Must follow the symbolMaterial assignment, since ChangeWeapon sets its texture.
        ChangeWeapon();
	}
	
	// Update is called once per frame
	void Update () {
        if (isAlive)
        {
            // Input is sampled every frame so key and button edges are not missed; FixedUpdate
            // applies the results.
            GetInput();
        }
    }

    private void FixedUpdate()
    
    {
        if (isAlive)
        {
            HandleMovement();
            HandleCombat();
            ControlGraphics();
        }
    }

    void GetInput()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }


        // Direction is relative to the body's facing; forward plus right has magnitude about 1.41
        // and is normalised to 1, so diagonals are not faster.
        movementDirection = transform.forward * Input.GetAxisRaw("Vertical") + transform.right * Input.GetAxisRaw("Horizontal");
        if(movementDirection.magnitude > 1)
        {
            movementDirection.Normalize();
        }

        currentYRotation += Input.GetAxis("Mouse X") * cameraHorizontalSpeed;
        // Subtracting mouse Y makes moving the mouse up pitch the camera up, within -40..45
        // degrees.
        currentXRotation -= Input.GetAxis("Mouse Y") * cameraVerticalSpeed;

        if(currentXRotation > maxXRotation)
        {
            currentXRotation = maxXRotation;
        }
        else if (currentXRotation < minXRotation)
        {
            currentXRotation = minXRotation;
        }

        camFinalRotation.x = currentXRotation;
        characterFinalRotation.y = currentYRotation;

        if (Input.GetMouseButtonDown(0))
        {
            
            isPressingShotButton = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isPressingShotButton = false;
        }

        // Number keys 1–3 select weapons 0–2, but only if owned.
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            if (haveWeapon[0])
            {
                currentWeapon = 0;
                ChangeWeapon();

            }
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            if (haveWeapon[1])
            {
                currentWeapon = 1;
            ChangeWeapon();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            if (haveWeapon[2])
            {
                currentWeapon = 2;
            ChangeWeapon();
            }
        }



    }

    void HandleMovement()
    {
        // Velocity eases toward the target with t = movementAcceleration × fixedDeltaTime; for
        // example, 5 × 0.02 closes 10% of the gap each tick.
        finalMovementDirection = Vector3.Lerp(finalMovementDirection, movementDirection * movementSpeed, movementAcceleration * Time.fixedDeltaTime);
        // A constant 10 units per second downward push keeps the CharacterController grounded,
        // since Move applies no gravity itself.
        move.Move((finalMovementDirection + Vector3.down * 10) * Time.fixedDeltaTime);


        // Pitch on the camera's local rotation and yaw on the body use the same easing, treating
        // the angles as plain numbers without wrapping.
        camCurrentRotation = Vector3.Lerp(camCurrentRotation, camFinalRotation, cameraAcceleration * Time.fixedDeltaTime);
        cameraTransform.localEulerAngles = camCurrentRotation;

        characterCurrentRotation = Vector3.Lerp(characterCurrentRotation, characterFinalRotation, cameraAcceleration * Time.fixedDeltaTime);
        transform.eulerAngles = characterCurrentRotation;
    }

    void HandleCombat()
    {
        currentCooldown += Time.fixedDeltaTime;
        // Firing needs the cooldown elapsed and the ammo to pay for one shot; otherwise the base
        // weapon is selected.
        if(isPressingShotButton && currentCooldown >= weapons[currentWeapon].cooldown)
        {
            if(currentAmmo>=weapons[currentWeapon].ammoConsume)
            {
                Shot();
            }
            else
            {

                currentWeapon = 0;
                ChangeWeapon();
            }
        }
        else if(currentCooldown >= weapons[currentWeapon].cooldown)
        {
            // Clamping to exactly the cooldown lets ControlGraphics detect a full recharge by
            // equality.
            currentCooldown = weapons[currentWeapon].cooldown;
        }
    }

    void ControlGraphics()
    {

        for (int i = 0; i < 4; i++)
        {
            // Hit markers fade back toward noDamageColor a little each tick.
            damageIndicators[i].color = Color.Lerp(damageIndicators[i].color, noDamageColor, 2 * Time.fixedDeltaTime);
        }



        // Offset runs from 0.5 at zero to 0 at full; for example, 50 of 100 life gives 0.25.
        // Mathf.Lerp clamps t, so the offset stays within 0..0.5.
        currentLifeBarValue = Mathf.Lerp(0.5f, 0, currentLife / maxLife);
        currentAmmoBarValue = Mathf.Lerp(0.5f, 0, currentAmmo / maxAmmo);
        lifeBarMat.SetTextureOffset("_MainTex", new Vector2(0, currentLifeBarValue));
        ammoBarMat.SetTextureOffset("_MainTex", new Vector2(0, currentAmmoBarValue));

        // The hand eases back toward its rest point after Shot snaps it to points[1].
        handPivot.transform.position = Vector3.Lerp(handPivot.transform.position, points[0].position, 3 * Time.fixedDeltaTime);
        currentColor = Vector4.Lerp(currentColor, targetColor, 3 * Time.fixedDeltaTime);

        // The symbol's glow jumps straight to the weapon colour, while the ammo bar below uses the
        // eased currentColor.
        symbolMaterial.SetColor("_EmissionColor", targetColor);

        Color ammoBarColor = currentColor;
        ammoBarColor.a = 1;
        ammoBarMat.SetColor("_EmissionColor", ammoBarColor);
        ammoBarMat.SetColor("_Color", ammoBarColor);

        // When fully recharged the veins show the weapon colour at full alpha; otherwise they
        // blend by recharge progress. For example, cooldown 0.5 with 0.25 elapsed gives half the
        // colour at alpha 0.15.
        if (currentCooldown == weapons[currentWeapon].cooldown)
        {
            
            currentVainColor = vainColor2;
            currentVainColor.a = 1;
        }
        else
        {
            currentVainColor = Color.Lerp(vainColor1, vainColor2, currentCooldown / weapons[currentWeapon].cooldown);
        }


        
        handMaterial.SetColor("_EmissionColor", currentVainColor);
        // With t equal to recharge progress, the symbol's alpha reaches targetAlpha exactly when
        // the weapon is ready.
        currentAlpha = Mathf.Lerp(currentAlpha, targetAlpha, currentCooldown/ weapons[currentWeapon].cooldown);
        currentFadeColor.a = currentAlpha;
        symbolMaterial.SetColor("_Color", currentFadeColor);
    }

    void Shot()
    {
        SoundManager.Instance.PlaySound(weapons[currentWeapon].shotSound, shotPoint.position, 1, 4);
       
        currentAlpha = 0;
        
        currentAmmo -= weapons[currentWeapon].ammoConsume;
        
        // Restarts the Shot animation from its first frame on layer 0, even if it is still
        // playing.
        handAnimator.Play("Shot", 0, 0);
        Vector3 shotDirection = Vector3.zero;

        // Aims at whatever lies under the screen centre within 1000 units on shotMask, so a
        // projectile from the offset muzzle converges on the crosshair; with no hit it flies along
        // the main camera's forward.
        shotRay = myCamera.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2));
        if (Physics.Raycast(shotRay, out shotHit, 1000, shotMask))
        {
            shotDirection = shotHit.point - shotPoint.position;
        }
        else
        {
            shotDirection = Camera.main.transform.forward;
        }
            currentCooldown = 0;
        GameObject projectile = Instantiate(weapons[currentWeapon].projectile, shotPoint.transform.position, shotPoint.transform.rotation);
        projectile.transform.forward = shotDirection;
        projectile.GetComponent<Projectile>().StartProjectile(weapons[currentWeapon].damage, weapons[currentWeapon].projectileSpeed, false);
        // shotParticles is indexed by weapon, and the effect is parented to the muzzle so it
        // follows the hand.
        GameObject particle = Instantiate(shotParticles[currentWeapon], shotPoint.transform.position, shotPoint.rotation);
        particle.transform.parent = shotPoint.transform;


        handPivot.transform.position = points[1].position;
        // Switches to the base weapon as soon as the next shot could not be paid for.
        if (currentAmmo < weapons[currentWeapon].ammoConsume)
        {

            currentWeapon = 0;
            ChangeWeapon();
        }
    }

    public void TakeDamege(float damageToTake, Vector3 damagePoint)
    {
        SoundManager.Instance.PlaySound("hurt", Camera.main.transform.position, 1, 1);
       
        // Both angles use the direction from the damage point to the player: a source in front
        // gives nearly 180° to forward, and one on the right nearly 180° to right. The else-if
        // chain lights at most one marker per hit.
        float damageAngle = Vector3.Angle(transform.forward, (transform.position - damagePoint).normalized);
        float sideDamageAngle = Vector3.Angle(transform.right, (transform.position - damagePoint).normalized);
       
        if(damageAngle > 135)
        {
            damageIndicators[0].color = damageColor;
        }
        else if (damageAngle < 45)
        {
            damageIndicators[1].color = damageColor;
        }
        else if(sideDamageAngle > 135)
        {
            damageIndicators[3].color = damageColor;
        }
        else if (sideDamageAngle < 45)
        {
            damageIndicators[2].color = damageColor;
        }
        currentLife -= damageToTake;
        // Clearing isAlive stops all input and FixedUpdate processing; deathObj is shown.
        if (currentLife <= 0)
        {
            isAlive = false;
            deathObj.SetActive(true);
        }
    }

    public void ChangeWeapon()
    {
        // symbolColors and symbols are indexed by weapon, so they need an entry for each
        // selectable weapon.
        targetColor = symbolColors[currentWeapon];
        vainColor2 = targetColor;
        vainColor2.a = 0.3f;
        symbolMaterial.SetTexture("_MainTex", symbols[currentWeapon]);
    }

    /// <summary>
    /// Adds 35 life capped at maxLife, so 80 of 100 becomes 100; returns false and adds nothing
    /// when already full.
    /// </summary>
    public bool GetLife()
    {
        if(currentLife < maxLife)
        {
            currentLife += 35;
            if(currentLife > maxLife)
            {
                currentLife = maxLife;
            }
            SoundManager.Instance.PlaySound("life2", Camera.main.transform.position, 1, 1);
            return true;
        }
        else
        {
            SoundManager.Instance.PlaySound("sound4", Camera.main.transform.position, 1, 1);
            return false;
        }
    }
    public bool GetAmmo()
    {
        
        // Same rule for ammo: adds 35 capped at maxAmmo, and returns false when already full.
        if (currentAmmo < maxAmmo)
        {
            currentAmmo += 35;
            if (currentAmmo > maxAmmo)
            {
                currentAmmo = maxAmmo;
            }
            SoundManager.Instance.PlaySound("ammo2", Camera.main.transform.position, 1, 1);
            return true;
        }
        else
        {
            SoundManager.Instance.PlaySound("sound4", Camera.main.transform.position, 1, 1);
            return false;
        }
    }

    public void Save()
    {
        
        // Writes "True" or "False" under Weapon1 to Weapon9; slot 0 is never stored because it is
        // always owned.
        for (int i = 1; i < 10; i++)
        {
            if (haveWeapon[i])
            {
                
                PlayerPrefs.SetString("Weapon"+i.ToString(), "True");
            }
            else
            {

                PlayerPrefs.SetString("Weapon" + i.ToString(), "False");
            }
        }
    }

    public void Load()
    {
        for (int i = 1; i < 10; i++)
        {
            // Only ever grants ownership; a stored "False" or a missing key leaves the slot as it
            // was.
            if (PlayerPrefs.HasKey("Weapon" + i.ToString()))
            {
                if(PlayerPrefs.GetString("Weapon"+i.ToString()) == "True")
                {
                    haveWeapon[i] = true;
                }
            }
        }
    }

    /// <summary>
    /// weapon must be below 10; the pickup is equipped at once and ownership is saved immediately.
    /// </summary>
    public void GetWeapon(int weapon)
    {
        SoundManager.Instance.PlaySound("sound4", Camera.main.transform.position, 1, 1);
        haveWeapon[weapon] = true;
        currentWeapon = weapon;
        ChangeWeapon();
        Save();
    }


}
