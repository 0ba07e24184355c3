/*
 * Drives one sprite-animated character through a per-frame state machine: it rises from an
 * off-screen spawn point, falls into a hole animation once past holePosY, and returns to the spawn
 * point after enough taps. Start picks the first state from where the object sits. Update advances
 * stateTime and switches on state, with a nested switch on strange for scripted detours. Reset and
 * SetHamster prepare each new run, taking the next type from GameManager's shared hamType sequence
 * and loading its animations and textures. StopAction and RestartAction save and restore the
 * state, while SetStopHamster and SetCorrectWalk let other code freeze a walking character and
 * release it.
 */
using UnityEngine;

public class Character : MonoBehaviour
{

    /// <summary>
    /// Top-level mode that Update switches on; pause and stop have no case there, so the character
    /// stays frozen until RestartAction restores currentState.
    /// </summary>
    public enum State
    {
        walk,
        strange,
        fall,
        push,
        inside,
        idle,
        pause,
        stop
    }		

    /// <summary>
    /// Sub-mode used while state is strange; Reset picks oneStop, rightCheck, feint, fear or
    /// leftCheck, the others are entered from those branches, and raise is set only by
    /// SetStopHamster.
    /// </summary>
    public enum StrangeState
    {
        oneStop,
        fallPass,
        twoStop,
        feint,
        fear,
        leftCheck,
        rightCheck,
        back,
        raise
    }

    /// <summary>
    /// Exclusive upper bound for Random.Range in Reset, giving values 0 to 5; two of the six map to
    /// oneStop.
    /// </summary>
    const int STRANGE_TYPE = 6;

    public SsAssetDatabase SsAssetDB;
    public State state;
    public StrangeState strange;
   
    public bool isTap;
    public int typeNum;
    public int exp;
    /// <summary>
    /// Counts press-and-release cycles completed in push and is compared against fallTapCount;
    /// SetHamster clears it for each run.
    /// </summary>
    public int nowTapCount;
    /// <summary>
    /// Read only by SetHamster, as an animation-name suffix when the previous type was 8 or 10 and
    /// above.
    /// </summary>
    public int holePosNum;

    public Material[] materials = new Material[2];


    AudioSource hamMotionSound;
    /// <summary>
    /// Index 0 loops during fall and index 1 while walking or rising; clips are swapped by
    /// assigning hamMotionSound.clip.
    /// </summary>
    AudioClip[] hamClips = new AudioClip[2];

    /// <summary>
    /// Slot 0 is the walking animation, 2 the pressed animation, 1 is shown after a release, and
    /// slots 1 to 5 are random picks on entering fall.
    /// </summary>
    private SsAnimation[] hamAnim = new SsAnimation[6];
    private SsSprite mySsSprite;
    private Transform myTrans;
    Vector3 startPos;
    float speed = 250f;
    /// <summary>
    /// Walk compares localPosition.y against this, while several strange branches compare world
    /// position.y against it or its negative.
    /// </summary>
    float holePosY;
    float stateTime;
    /// <summary>
    /// Reused as the idle delay before Reset and, in fall, as the next time the animation toggles
    /// between frozen and moving.
    /// </summary>
    float interval;
    int fallTapCount;
   
    /// <summary>
    /// SetCorrectWalk counts calls here; a strange character turns into a plain walker only once it
    /// reaches correctNeedCount, which Start sets to 3.
    /// </summary>
    int correctTapCount;
    int correctNeedCount;
    /// <summary>
    /// Type used by the previous SetHamster call; Start seeds it with 8, so the first SetHamster
    /// call loads animations with the holePosNum suffix unless the new type is itself special.
    /// </summary>
    int currentTypeNum;

    /// <summary>
    /// Tracks which half of the fall toggle is active, frozen (true) or moving (false).
    /// </summary>
    bool jtbtStop;

    /// <summary>
    /// Saved by StopAction and SetStopHamster so RestartAction and SetCorrectWalk can return to
    /// them.
    /// </summary>
    State currentState;
    StrangeState currentStrange;

    /// <summary>
    /// In fear, stays false for the first timed-out wait and is true for the second, which ends in
    /// SetFinishState.
    /// </summary>
    bool strangeBool = false;

    void Awake()
    {
        // RestartAction repeats this lookup, so the AudioSource is fetched whichever of the two
        // runs first.
        if (hamMotionSound == null)
        {
            hamMotionSound = gameObject.SafeGetComponent<AudioSource>();
        }

        mySsSprite = GetComponent<SsSprite>();
    }

    // Use this for initialization
    void Start()
    {
        hamMotionSound.loop = true;
        hamMotionSound.volume = 0.3f;
        hamClips[0] = (AudioClip)Resources.Load("Sounds/btbt_k");
        hamClips[1] = (AudioClip)Resources.Load("Sounds/aruku06_k");
        mySsSprite.Animation = hamAnim[0];
        myTrans = transform;
        // World coordinates of the top-right screen corner; its y is the top edge of the view.
        var point = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));

        startPos = myTrans.localPosition;
        // Places spawn 25 percent beyond the bottom edge: if point.y were 480, startPos.y would be
        // -600.
        startPos.y = -point.y * 1.25f;
        holePosY = 205f;
        correctNeedCount = 3;
        stateTime = 0f;
        jtbtStop = false;
        currentTypeNum = 8;
        // SetHamster on the next line recomputes exp with its own level limit, so this value is
        // replaced right away.
        exp = (SingleTon<GameManager>.Instance.level<12)?SingleTon<GameManager>.Instance.expData[typeNum]:0;

        // Must run before SetHamMaterial below, because it sets typeNum, which picks the texture
        // path.
        SetHamster();

        // A delay of 0 to 0.8 seconds before this instance's first Reset when it starts idle.
        interval = Random.Range(0f, 0.8f);

        // The first state comes from the scene position: at or below spawn it idles muted, above
        // holePosY it starts in fall, and anywhere between it walks.
        if (myTrans.position.y <= startPos.y)
        {
            state = State.idle;
            hamMotionSound.clip = hamClips[1];
            hamMotionSound.mute = true;
        }else if(myTrans.position.y > holePosY){
            state = State.fall;
			var animIndex = Random.Range(1, 6);
		    mySsSprite.Animation = hamAnim[animIndex];
		    hamMotionSound.clip = hamClips[0];

			var localPos = myTrans.localPosition;
			localPos.y = 240f;

			// Animation slot 3 is placed at 260.4 instead of 240; Update applies the same offset,
			// and push clamps it back to 240.
			if(animIndex == 3){
				localPos.y = 260.4f;
			}
			myTrans.localPosition = localPos;

		}else{
		    state = State.walk;
	    	mySsSprite.Animation = hamAnim[0];
			hamMotionSound.clip = hamClips[1];
		}

		// Textures are applied here whatever the type check inside SetHamster decided.
		SetHamMaterial();
		hamMotionSound.Play();
    }


	/// <summary>
	/// Begins the next run from the spawn point: SetHamster picks a new type, walking visuals and
	/// audio are restored, and either a plain walk or a strange detour is chosen.
	/// </summary>
	void Reset(){
		
		mySsSprite.vFlip = false;
        hamMotionSound.mute = false;

	    SetHamster();
		mySsSprite.Animation = hamAnim[0];
		hamMotionSound.clip = hamClips[1];
		hamMotionSound.Stop();
		stateTime = 0f;
		// Z is -1 while walking; push sets 1 on entering inside and SetStopHamster sets -2.
		myTrans.SetZ(-1f);
		speed = 250f;
		correctTapCount = 0;
		strangeBool = false;
		int strangeChance = Random.Range(0, 5);
		// Four of the five values are nonzero, so from level 2 up about 80 percent of runs are
		// strange; below level 2 the chance is forced to 0 and every run walks.
		strangeChance = (SingleTon<GameManager>.Instance.level < 2)?0:strangeChance;

		if (strangeChance != 0)
		{
		    state = State.strange;
		    int strangeType = Random.Range(0, STRANGE_TYPE);

			if(strangeType==0 || strangeType==1){
		        strange = StrangeState.oneStop;
			}else if(strangeType==2){
				// To the right of x 50 the run becomes a plain walk, but strange is still set to
				// rightCheck, and SetStopHamster will save that value.
				if(myTrans.position.x > 50f){
					state = State.walk;
				}

		        strange = StrangeState.rightCheck;
		    }else if(strangeType==3){
		        strange = StrangeState.feint;   
		    }else if(strangeType==4){
		        strange = StrangeState.fear;
		    }else if(strangeType==5){
				if(myTrans.position.x < -50f){
					state = State.walk;
				}
		        strange = StrangeState.leftCheck;
		    }
		}else{
		    state = State.walk;  
		}

	    // A run that starts while the info object is shown is paused at once.
	    if (SingleTon<GameManager>.Instance.info.gameObject.activeSelf)
	    {
	        StopAction(true);   
	    }
	        
	}

    // Update is called once per frame
    void Update()
    {
        stateTime += Time.deltaTime;
        switch (state)
        {
            case State.idle:
                // Idle waits out interval, counted from the last stateTime reset, then Reset
                // starts the next run.
                if (interval < stateTime)
                {
					Reset();
                }
                break;
		    case State.walk:		
		        myTrans.Translate(Vector3.up * speed * Time.deltaTime);

		        if (!hamMotionSound.isPlaying)
		        {
			        // Audio starts only once the character is above world y -575, so it stays
			        // silent off-screen.
			        if (myTrans.position.y > -575f)
					{
						hamMotionSound.Play();
					}
		        }

                // Crossing holePosY switches to fall: a random animation from slots 1 to 5 is
                // paused on a random frame with a random speed of 0.75 to 2, and the character
                // snaps to hole height.
                if (holePosY < myTrans.localPosition.y)
                {
			        state = State.fall;

				    SingleTon<SoundControl>.Instance.PlaySE("hamFall");

				    int animIndex = Random.Range(1, hamAnim.Length);
                    mySsSprite.Animation = hamAnim[animIndex];
                    mySsSprite.Pause();
                    mySsSprite.Speed = Random.Range(0.75f, 2f);
                    mySsSprite.AnimFrame = Random.Range(0, mySsSprite.Animation.EndFrame);
                    stateTime = 0f; 

					var localPos = myTrans.localPosition;
					localPos.y = 240f;

					if(animIndex == 3){
						localPos.y = 260.4f;
					}
					myTrans.localPosition = localPos;

                    hamMotionSound.clip = hamClips[0];
                    hamMotionSound.Stop();
                }
                break;
            case State.fall:
			    // Undoes the 1.1x scale push applies while a tap is held.
			    if(mySsSprite.transform.localScale.x != 1f){
		            mySsSprite.transform.localScale = Vector3.one;  
			    }
                // Half a second after entering fall the paused animation starts, and the first
                // freeze is set 1.5 to 4 seconds later.
                if (stateTime > 0.5f && !mySsSprite.IsPlaying())
                {
                    mySsSprite.Play();
                    interval = stateTime + Random.Range(1.5f, 4f);
                    jtbtStop = false;
                    SingleTon<SoundControl>.Instance.PlaySE("hamJtbt");
                    if (!hamMotionSound.isPlaying)
                    {
	                    hamMotionSound.Play();
                    }
                }

                // Alternates phases: freeze the animation and sound for 0.5 to 2 seconds, then
                // move at a new random speed for 2 to 4 seconds.
                if (interval < stateTime && !jtbtStop)
                {
                    mySsSprite.Speed = 0f;
                    interval += Random.Range(0.5f, 2f);
                    jtbtStop = true;
                    hamMotionSound.Stop();
                }
                else if (interval < stateTime && jtbtStop)
                {
                    mySsSprite.Speed = Random.Range(0.75f, 2f);
                    interval += Random.Range(2f, 4);
                    jtbtStop = false;
                    hamMotionSound.clip = hamClips[0];
                    if (!hamMotionSound.isPlaying)
                    {
	                    hamMotionSound.Play();
                    }
                }

                // isTap is set by other code; a press switches to push with the pressed animation
                // from slot 2.
                if (isTap)
                {
                    state = State.push;
                    stateTime = 0f;
                    interval = 0f;
                    hamMotionSound.Stop();
                    mySsSprite.Animation = hamAnim[2];
                }
                break;
            case State.push:
                if (isTap)
                {
					// Brings a slot-3 character at 260.4 down to the common 240 while held.
					if(myTrans.localPosition.y > 260f){
						myTrans.SetY(240f);
					}

                    hamMotionSound.clip = hamClips[1];				    
		            if(mySsSprite.transform.localScale.x == 1f){
		                 mySsSprite.transform.localScale = Vector3.one * 1.1f;  
		            }
                }
                else
                {
                    // Each release counts one tap; with fallTapCount 3 the third release goes
                    // inside, while earlier ones return to fall with animation 1.
                    nowTapCount++;
		            mySsSprite.transform.localScale = Vector3.one;  
                    if (nowTapCount >= fallTapCount)
                    {
						myTrans.SetZ(1f);
    
                        mySsSprite.Animation = hamAnim[1];
                        hamMotionSound.clip = hamClips[1];
                        hamMotionSound.Play();
                        state = State.inside;
                    }
                    else
                    {
                        mySsSprite.Animation = hamAnim[1];
                        state = State.fall;
                    }
                    stateTime = 0f;
                }
                break;
            case State.inside: {
                // After 0.8 seconds inside, the character is moved back to spawn and idles for 0
                // to 0.5 seconds before Reset.
                if (stateTime > 0.8f)
                {
                    interval = Random.Range(0f, 0.5f);
                    state = State.idle;
                    stateTime = 0f;
                    myTrans.localPosition = startPos;
			        mySsSprite.Speed = 1f;
                    hamMotionSound.Pause();
                }
	        }
            break;

            case State.strange:

		        if (!hamMotionSound.isPlaying)
		        {
			        if (myTrans.position.y > -575f)
					{
						hamMotionSound.Play();
					}
		        }

            // Mirrors the check above, stopping the sound again once below world y -575.
            if (hamMotionSound.isPlaying)
            {
                if (myTrans.position.y < -575f)
                {
                    hamMotionSound.Stop();
                }
            }
                        
            switch (strange)
            {
                case StrangeState.oneStop:
                    // Rises until world y passes -holePosY and stops; stateTime is not reset at
                    // the stop, so the 1 second counts from Reset. Then an even choice either
                    // hands off to SetFinishState or descends at -250 into twoStop.
                    if (speed<=0f && stateTime>1f)
                    {
                        int choice = Random.Range(0, 2);
                        if (choice == 0)
                        {
                            speed = 250f;
							hamMotionSound.Play();
                            SetFinishState();
                        }
                        else{
				            if (!hamMotionSound.isPlaying)
				            {
				                hamMotionSound.Play();
				            }
                            speed = -250f;
                            strange = StrangeState.twoStop;
                        }
                    }
                    else if (myTrans.position.y > -holePosY)
                    {
                        speed = 0f;
                        hamMotionSound.Stop();
                    }
                    break;
                case StrangeState.twoStop:
                    // Descending first; below startPos.y + 50 it turns upward and resets
                    // stateTime, then above holePosY - 100 it stops, and 5 seconds after the turn
                    // SetFinishState runs.
                    if (myTrans.position.y > holePosY-100)
                    {
                        speed = 0f;
                        hamMotionSound.Stop();
                        mySsSprite.Pause();

                        if (stateTime > 5f)
                        {
                            SetFinishState();
                        }
                    }
                    else if (myTrans.position.y < startPos.y + 50)
                    {
		                if (!hamMotionSound.isPlaying)
		                {
		                    hamMotionSound.Play();
		                }

                        stateTime = 0f;
                        speed = 250f;
                    }
                    break;
                case StrangeState.feint:
                    // Stops at holePosY - 100 and wobbles the z angle by sin(stateTime * 20),
                    // between -1 and 1 degree; no branch here leaves feint.
                    if (myTrans.position.y > holePosY - 100f)
                    {
                        speed = 0f;
                        hamMotionSound.Stop();
                        mySsSprite.Pause();
                        float angle = Mathf.Sin(stateTime * 20f);
				        myTrans.eulerAngles = Vector3.forward * angle;
                    }
                    else
                    {
                        speed = 250f;
                    }
                    break;
                case StrangeState.fear:
                    // Waits 3.5 seconds at -holePosY - 50, drops at -250 to below spawn, reverses
                    // with stateTime reset, rises and waits again; on that second timeout
                    // strangeBool is true and SetFinishState runs.
                    if (myTrans.position.y > -holePosY -50 && speed >= 0f)
                    {
                        if (stateTime > 3.5f)
                        {
	                        if (!hamMotionSound.isPlaying)
	                        {
		                        hamMotionSound.Play();   
	                        }

                            mySsSprite.Play();
                            speed = -250f;

                            if (strangeBool)
                            {
                                speed = 400f;
                                mySsSprite.Play();
                                SetFinishState();
                            }
                            strangeBool = true;
                        }
                        else
                        {
                            speed = 0f;
                            hamMotionSound.Stop();
                            mySsSprite.Pause();
                        }
                    }
                    else if (myTrans.position.y < startPos.y && speed<=0f)
                    {
                        speed = -speed;
                        stateTime = 0f;

			            if (!hamMotionSound.isPlaying)
			            {
			                hamMotionSound.Play();
			            }
                        mySsSprite.Play();
                    }
                    break;

		    case StrangeState.leftCheck:
		        // Above holePosY - 150 it holds; in the band 100 units below that it tilts and
		        // drifts left, at speed 250 turning 25 degrees and moving 125 units per second.
		        if (myTrans.localPosition.y >  holePosY - 150f){
		            mySsSprite.Pause();
		            hamMotionSound.Stop();
		            speed = 0f;
			    }else if (myTrans.localPosition.y >  holePosY - 250f)
                {
			        if (!hamMotionSound.isPlaying)
			        {
			            hamMotionSound.Play();
			        }
			        mySsSprite.Play();
			        myTrans.Rotate(Vector3.forward * speed * 0.1f * Time.deltaTime);
			        myTrans.Translate(Vector3.left * speed * 0.5f * Time.deltaTime);
                }

				// SetStrangeBack runs every frame while this holds; it sets speed to -125 or 0, so
				// the condition stays true until SetFinishState changes strange.
				if (speed <= 0f && stateTime > 5f) {
					mySsSprite.Play ();
					SetStrangeBack();
		        }
		    break;
	        case StrangeState.rightCheck:
		        if (myTrans.localPosition.y >  holePosY - 150f){
		            mySsSprite.Pause();
		            hamMotionSound.Stop();
		            speed = 0f;
			    }else if (myTrans.localPosition.y >  holePosY - 250f)
                {
			        if (!hamMotionSound.isPlaying)
			        {
			            hamMotionSound.Play();
			        }
			        mySsSprite.Play();
			        // Mirror of leftCheck, with the signs flipped so the tilt and drift go right.
			        myTrans.Rotate(Vector3.forward * speed * -0.1f * Time.deltaTime);
			        myTrans.Translate(Vector3.left * speed * -0.5f * Time.deltaTime);
                }

				if (speed <= 0f && stateTime > 5f) {
					mySsSprite.Play ();
					SetStrangeBack();
		        }
		        break;
                case StrangeState.back:
                    // Needs the speed of 0 left by SetFinishState; after 2 seconds the sprite
                    // flips vertically and descends at 350, and Reset runs once it is below spawn.
                    if (speed == 0f && stateTime > 2f)
                    {
					    mySsSprite.vFlip = true;
                        speed = -350f;
					    mySsSprite.Play();
                    }

					if(speed < 0f){
						if (myTrans.localPosition.y < startPos.y )
						{
							hamMotionSound.Play();
							Reset();
						}
					}
                    break;
                case StrangeState.fallPass:
                    // Waits 3 seconds, then rises at 500 to 875 units per second; past local y 720
                    // it goes inside without resetting stateTime, so the next frame's 0.8-second
                    // check in inside already passes.
                    if (speed <= 0f && stateTime > 3f)
                    {
                        speed = 250f * Random.Range(2f, 3.5f);
                        hamMotionSound.Play();
                        mySsSprite.Play();
                    }
                    else if (myTrans.localPosition.y > 720f)
                    {
                        state = State.inside;
                        hamMotionSound.Stop();
                    }
                    break;
                // Holds still through speed 0, set by SetStopHamster, until SetCorrectWalk
                // restores the saved sub-mode.
                case StrangeState.raise:
                    break;
            }
            // A single vertical move for every strange sub-mode, using the speed chosen by the
            // branches above.
            myTrans.Translate(Vector3.up * speed * Time.deltaTime);
            break;
        }
    }

	/// <summary>
	/// Undoes a check tilt while backing down at -125: for leftCheck, direction 0.5 gives -15.625
	/// degrees per second and 62.5 units per second to the right. Within 5 degrees of zero it snaps
	/// straight, restores spawn x and holds until stateTime passes 6.
	/// </summary>
	void SetStrangeBack(){
		speed = -125f;
		float direction;
		if(strange == StrangeState.leftCheck){
			direction = 0.5f;
		}else{
			direction = -0.5f;
		}

		if(myTrans.eulerAngles.z > -5f){
			if(myTrans.eulerAngles.z < 5f){
				myTrans.eulerAngles = Vector3.zero;
				var pos = myTrans.localPosition;
				pos.x = startPos.x;
				myTrans.localPosition = pos;
				speed = 0f;
				mySsSprite.Pause();
				if (stateTime > 6f) {
					speed = 250f;
					SetFinishState();
				}
			}else{
				myTrans.Rotate(Vector3.forward * speed * direction * 0.25f * Time.deltaTime);
				myTrans.Translate(Vector3.left * speed * direction * Time.deltaTime);
			}
		}else{
			myTrans.Rotate(Vector3.forward * speed * direction * 0.25f * Time.deltaTime);
			myTrans.Translate(Vector3.left * speed * direction * Time.deltaTime);
		}
		
	}

    /// <summary>
    /// Advances GameManager's shared fallHamNum before reading it and wraps it to 0 at
    /// hamType.Length, so instances take consecutive entries of one sequence.
    /// </summary>
    void SetHamster()
    {
        SingleTon<GameManager>.Instance.fallHamNum++;
        int fallHamNum = SingleTon<GameManager>.Instance.fallHamNum;

        if (SingleTon<GameManager>.Instance.hamType.Length <= fallHamNum)
        {
            SingleTon<GameManager>.Instance.fallHamNum = 0;
            fallHamNum = 0;
        }

        // hamType entries are 1-based, while typeNum indexes 0-based tables such as tapNumData and
        // expData.
        typeNum = SingleTon<GameManager>.Instance.hamType[fallHamNum] - 1;

		int level = SingleTon<GameManager>.Instance.level;

		// From level 3 with secretOpen above 1, type 11 is forced with a chance of 1 in level * 2,
		// so 1 in 10 at level 5.
		if(level > 2 && SingleTon<GameManager>.Instance.secretOpen > 1){
			int n = Random.Range(0, level * 2);
			if(n == 0){
				typeNum = 11;
			}
		}

        nowTapCount = 0;

        fallTapCount = SingleTon<GameManager>.Instance.tapNumData[typeNum];
		exp = 0;
		if(SingleTon<GameManager>.Instance.level < 11){
        	exp = SingleTon<GameManager>.Instance.expData[typeNum];
		}

		string num = "";

		// Special types (8, or 10 and above) use their own number, for example 8 gives "09" and 11
		// gives "12"; after a special type the suffix is "0" plus holePosNum, and otherwise the
		// loaded animations are kept.
		if (typeNum == 8 || typeNum >= 10)
		{
			num = typeNum < 9 ? "0" + (typeNum + 1).ToString() : (typeNum + 1).ToString();
		}else if(currentTypeNum == 8 || currentTypeNum >= 10){
			num = "0" + holePosNum.ToString();
		}

		if(num != ""){
	        hamAnim[0] = SsAssetDB.GetAnime("ham_ch" + num + "_walk_ssa");
	        hamAnim[1] = SsAssetDB.GetAnime("ham_ch" + num + "_jtbt_ssa");
	        hamAnim[2] = SsAssetDB.GetAnime("ham_ch" + num + "_shippo_ssa");
	        hamAnim[3] = SsAssetDB.GetAnime("ham_ch" + num + "_mzmz_ssa");
	        hamAnim[4] = SsAssetDB.GetAnime("ham_ch" + num + "_mz_ssa");
        	hamAnim[5] = SsAssetDB.GetAnime("ham_ch" + num + "_gaku_ssa");
		}

        // Textures change only for an ordinary type that differs from the previous one.
        if (currentTypeNum != typeNum && typeNum != 8 && typeNum<10)
        {
		    SetHamMaterial();
        }
	        
        currentTypeNum = typeNum;
    }

    void SetHamMaterial()
    {
        // Pads to two digits, so typeNum 2 becomes "03" and typeNum 9 becomes "10"; the suffixes 1
        // and 2 fill the two materials.
        string num = typeNum >= 9 ? (typeNum + 1).ToString() : "0" + (typeNum + 1).ToString();
        string path = "HamsterImage/ham_ch" + num + "_0";

		Texture tex = Resources.Load(path + "1") as Texture;
        Texture tex2 = Resources.Load(path + "2") as Texture;
        materials[0].mainTexture = tex;
        materials[1].mainTexture = tex2;

		// Releases the textures that the reassigned materials no longer reference.
		Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Fall and push are the two states in which taps count.
    /// </summary>
    public bool IsFall()
    {
        if (state == State.fall || state == State.push)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True once nowTapCount is at least fallTapCount - 1; with 3 required, it is true after two
    /// taps, so the next release is the last.
    /// </summary>
    public bool IsFallingTap()
    {
		return nowTapCount > fallTapCount-2;
    }

    public void StopAction(bool isPause = true)
    {
        // A second stop call does not overwrite the saved state with pause or stop.
        if (state != State.pause && state != State.stop)
        {
            currentState = state;
        }

        if (isPause)
        {
            state = State.pause;
        }
        else
        {
           state = State.stop; 
        }

        if(mySsSprite){
            mySsSprite.Speed = 0f;
        }

        speed = 0f;
        hamMotionSound.mute = true;
    }

    /// <summary>
    /// Restores the saved state with speed 250, or -250 in back, so a sub-mode that was holding at
    /// 0 moves again until its own branch stops it.
    /// </summary>
    public void RestartAction()
    {
        state = currentState;
        mySsSprite.Speed = 1f;
        speed = 250f;

        if (state == State.strange && strange == StrangeState.back)
        {
            speed = -250f;   
        }

        if (hamMotionSound == null)
        {
            hamMotionSound = gameObject.SafeGetComponent<AudioSource>();
        }
        hamMotionSound.mute = false;
    }

    public void SetStopHamster()
    {
        // Only walking and strange runs can be frozen, and fallPass is excluded; in walk the zero
        // speed also halts the walk translate.
        if (state != State.strange && state != State.walk)
        {
            return;
        }
        if(strange == StrangeState.fallPass){
	        return;
        } 
        currentStrange = strange;
        strange = StrangeState.raise;
        mySsSprite.Speed = 4f;
        mySsSprite.transform.localScale = Vector3.one * 1.15f;
	    myTrans.SetZ(-2f);
        speed = 0f;
        mySsSprite.Play();
    }

    public void SetCorrectWalk()
    {
        // Counted on every call, including those that return early.
        correctTapCount++;
        if (state != State.strange && state != State.walk)
        {
            return;
        }

		if(strange == StrangeState.fallPass){
			return;
		}

        mySsSprite.transform.localScale = Vector3.one;
        mySsSprite.Speed = 1f;

        strange = currentStrange;
        myTrans.SetZ(-1f);

        // A walker, or a strange run after correctNeedCount calls, becomes a plain walk at 400
        // with the tilt, flip and x offset undone; otherwise the saved sub-mode resumes.
        if (correctTapCount >= correctNeedCount || state == State.walk)
        {
			state = State.walk;
            mySsSprite.transform.eulerAngles = Vector3.zero;
			strangeBool = false;
			mySsSprite.vFlip = false;
			speed = 400f;
	        mySsSprite.Play();

			mySsSprite.transform.localScale = Vector3.one;
			mySsSprite.transform.eulerAngles = Vector3.zero;
			var pos = myTrans.localPosition;
			pos.x = startPos.x;
			myTrans.localPosition = pos;
        }
    }

	/// <summary>
	/// With the default isWalk false, an even choice picks back or fallPass; only isWalk true adds
	/// the SetCorrectWalk outcome.
	/// </summary>
	void SetFinishState(bool isWalk = false){
		speed = 0f;
		int choices = isWalk?3:2;

        int choice = Random.Range(0, choices);
        if (choice == 0){
            strange = StrangeState.back;
        }else if(choice == 1){
		    strange = StrangeState.fallPass;
        }else{
            SetCorrectWalk();
        }
	}
}
