/*
 * Works as a global publish/subscribe hub. Each message is a pair made of a static event and a
 * static Raise method that fires it, so senders and receivers never reference each other.
 * Receivers attach with += and detach with -= from anywhere, but the `event` keyword blocks
 * outside code from invoking or assigning the list, so every firing goes through the matching
 * raiser here. Each raiser skips the call when the list is null and otherwise runs the handlers
 * synchronously, passing its arguments on without validation. Only the last two events are
 * one-shot: their raisers clear all subscribers after firing.
 */
using UnityEngine;

/// <summary>
/// The class derives from MonoBehaviour but declares no instance fields or Unity callbacks, and
/// every member is static. Callers therefore go through the type name, and the events work whether
/// or not a component instance exists in a scene. Subscriptions live in static fields for the life
/// of the app domain, so they survive scene loads. A listener that is destroyed without
/// unsubscribing stays in the list and is still invoked.
/// </summary>
public class EventManager : MonoBehaviour {

    /// <summary>
    /// A delegate type fixes the parameter list that every handler of its event must match. A
    /// handler with a different signature is rejected at compile time at the += site, not when the
    /// event fires.
    /// </summary>
    public delegate void EnemySpawnEventHandler(EnemyEntity enemy);
    /// <summary>
    /// Holds the multicast list of spawn subscribers. It is null until the first += and returns to
    /// null when the last handler is removed with -=.
    /// </summary>
    public static event EnemySpawnEventHandler OnEnemySpawn;
    /// <summary>
    /// Outside code cannot invoke the event itself, so this method is the entry point for firing
    /// it. The enemy reference is passed on as given, so a null enemy reaches every handler
    /// unchecked.
    /// </summary>
    public static void RaiseOnEnemySpawn(EnemyEntity enemy)
    {
        // An event with no subscribers is null, and calling it would throw NullReferenceException.
        // With this check, raising an event that nobody listens to does nothing.
        if (OnEnemySpawn != null)
        {
            // Handlers run synchronously on the caller's thread, in the order they subscribed. If
            // one throws, the exception propagates out of this raiser and the handlers after it in
            // the list are not called.
            OnEnemySpawn(enemy);
        }
    }

    /// <summary>
    /// The weapon number is an int that goes to subscribers without any range check. Any bounds
    /// rule has to be enforced by the caller or by the handlers.
    /// </summary>
    public delegate void WeaponChangeEventHandler(int weaponNum);
    public static event WeaponChangeEventHandler OnWeaponChange;
    /// <summary>
    /// A value of 0 or a negative number is forwarded exactly like any other value.
    /// </summary>
    public static void RaiseOnWeaponChange(int weaponNum)
    {
        if (OnWeaponChange != null)
        {
            OnWeaponChange(weaponNum);
        }
    }

	/// <summary>
	/// This event carries no data. Handlers must read any state they need from elsewhere at the
	/// moment it fires.
	/// </summary>
	public delegate void ManaReleaseEventHandler();
	public static event ManaReleaseEventHandler OnManaRelease;
	/// <summary>
	/// Because there are no arguments, subscribers cannot tell which caller raised it or why.
	/// </summary>
	public static void RaiseOnManaRelease()
	{
		if (OnManaRelease != null)
		{
			OnManaRelease();
		}
	}

    #region ui events

    /// <summary>
    /// tutorialNum is a float here and in the hide counterpart. An int argument such as 3 is
    /// widened implicitly to 3.0f, and whole numbers of this size stay exact, so handlers can
    /// compare them for equality.
    /// </summary>
    public delegate void ShowTutorialEventHandler(float tutorialNum);
    public static event ShowTutorialEventHandler OnShowTutorial;
    public static void RaiseOnShowTutorial(float tutorialNum)
    {
        if (OnShowTutorial != null)
        {
            OnShowTutorial(tutorialNum);
        }
    }

    /// <summary>
    /// Show and hide are separate invocation lists with the same parameter type. Subscribing to one
    /// does not deliver the other, and raising one does not raise the other.
    /// </summary>
    public delegate void HideTutorialEventHandler(float tutorialNum);
    public static event HideTutorialEventHandler OnHideTutorial;
    public static void RaiseOnHideTutorial(float tutorialNum)
    {
        if (OnHideTutorial != null)
        {
            OnHideTutorial(tutorialNum);
        }
    }

    /// <summary>
    /// This event takes no arguments. Every subscriber receives the same bare signal and decides
    /// for itself what to do with it.
    /// </summary>
    public delegate void HideJinBiSpriteEventHandler();
    public static event HideJinBiSpriteEventHandler OnHideJinBiSprite;
    public static void RaiseOnHideJinBiSprite()
    {
        if (OnHideJinBiSprite != null)
        {
            OnHideJinBiSprite();
        }
    }

    /// <summary>
    /// The name string is forwarded unchanged. Null or empty strings are not filtered here, so
    /// handlers that look the name up must cope with them.
    /// </summary>
    public delegate void SetWuJiangNengLiEventHandler(string name);
    public static event SetWuJiangNengLiEventHandler OnSetWuJiangNengLi;
    public static void RaiseOnSetWuJiangNengLi(string name)
    {
        if (OnSetWuJiangNengLi != null)
        {
            OnSetWuJiangNengLi(name);
        }
    }

	#endregion

	#region enemy events

	/// <summary>
	/// Death, spawn, wall contact and exit are independent lists, and none of their raisers calls
	/// another. A handler that tracks live enemies has to subscribe to each list it relies on.
	/// </summary>
	public delegate void EnemyDieEventHandler(EnemyEntity enemy);
	public static event EnemyDieEventHandler OnEnemyDie;
	public static void RaiseOnEnemyDie(EnemyEntity enemy)
	{
		if (OnEnemyDie != null)
		{
			OnEnemyDie(enemy);
		}
	}

	/// <summary>
	/// Carries the same EnemyEntity payload as the death event, but the two are fired separately.
	/// Raising this one does not count as a death for listeners of OnEnemyDie.
	/// </summary>
	public delegate void EnemyReachWallEventHandler(EnemyEntity enemy);
	public static event EnemyReachWallEventHandler OnEnemyReachWall;
	public static void RaiseOnEnemyReachWall(EnemyEntity enemy)
	{
		if (OnEnemyReachWall != null)
		{
			OnEnemyReachWall(enemy);
		}
	}

	/// <summary>
	/// The enemy is forwarded as given. Handlers that keep references to enemies must drop them
	/// themselves; nothing here removes anything.
	/// </summary>
	public delegate void EnemyExitEventHandler(EnemyEntity enemy);
	public static event EnemyExitEventHandler OnEnemyExit;
	public static void RaiseOnEnemyExit(EnemyEntity enemy)
	{
		if (OnEnemyExit != null)
		{
			OnEnemyExit(enemy);
		}
	}

	/// <summary>
	/// Ordinary damage and critical damage are distinct events. A caller raising one does not fire
	/// the other, so a handler that wants both must subscribe to both.
	/// </summary>
	public delegate void EnemyTookDamageEventHandler(EnemyEntity enemy);
	public static event EnemyTookDamageEventHandler OnEnemyTookDamage;
	public static void RaiseOnEnemyTookDamage(EnemyEntity enemy)
	{
		if (OnEnemyTookDamage != null)
		{
			OnEnemyTookDamage(enemy);
		}
	}

	/// <summary>
	/// Uses the same parameter shape as OnEnemyTookDamage. A handler method with that signature can
	/// therefore be attached to either list, and attaching it to the wrong one still compiles.
	/// </summary>
	public delegate void EnemyTookCriticalDamageEventHandler(EnemyEntity enemy);
	public static event EnemyTookCriticalDamageEventHandler OnEnemyTookCriticalDamage;
	public static void RaiseOnEnemyTookCriticalDamage(EnemyEntity enemy)
	{
		if (OnEnemyTookCriticalDamage != null)
		{
			OnEnemyTookCriticalDamage(enemy);
		}
	}

	/// <summary>
	/// Describes an area by its centre point and radius, plus a buff. A zero or negative radius is
	/// passed on unchanged. Any range test against the point is left to the subscribers.
	/// </summary>
	public delegate void EnemyBuffEventHandler(Vector3 point, float radius, BaseBuff buff);
	public static event EnemyBuffEventHandler OnEnemyBuff;
	public static void RaiseOnEnemyBuff(Vector3 point, float radius, BaseBuff buff)
	{
		if (OnEnemyBuff != null)
		{
			OnEnemyBuff(point, radius, buff);
		}
	}
	
	/// <summary>
	/// The pickup is identified only by a string. Null or unexpected values reach handlers as they
	/// are.
	/// </summary>
	public delegate void EnemyPickupEventHandler(string pickup);
	public static event EnemyPickupEventHandler OnEnemyPickup;
    public static void RaiseOnEnemyPickup(string pickup)
	{
		if (OnEnemyPickup != null)
		{
			OnEnemyPickup(pickup);
		}
	}

    #endregion

    #region spawner events

    /// <summary>
    /// This event has no payload and no target list. Each subscriber decides what it acts on when
    /// the event fires.
    /// </summary>
    public delegate void KillAllEnemiesEventHandler();
    public static event KillAllEnemiesEventHandler OnKillAllEnemies;
    public static void RaiseOnKillAllEnemies()
    {
        if (OnKillAllEnemies != null)
        {
            OnKillAllEnemies();
        }
    }

    /// <summary>
    /// The wave id string is forwarded unchanged, including null. Wave end and wave start are
    /// separate lists, so listening to one does not deliver the other.
    /// </summary>
    public delegate void WaveEndedEventHandler(string id);
    public static event WaveEndedEventHandler OnWaveEnded;
    public static void RaiseOnWaveEnded(string id)
    {
        if (OnWaveEnded != null)
        {
            OnWaveEnded(id);
        }
    }

    /// <summary>
    /// Has the same signature as OnWaveEnded. A handler bound to the wrong list compiles and then
    /// runs at the other moment.
    /// </summary>
    public delegate void WaveStartedEventHandler(string id);
    public static event WaveStartedEventHandler OnWaveStarted;
    public static void RaiseOnWaveStarted(string id)
    {
        if (OnWaveStarted != null)
        {
            OnWaveStarted(id);
        }
    }
     
    #endregion

    #region player ballista events

    /// <summary>
    /// ammo is an int here, while OnPlayerElementalFired sends its ammo as a float. Handlers for
    /// the two events cannot share a method.
    /// </summary>
    public delegate void PlayerProjectileFiredEventHandler(int ammo);
    public static event PlayerProjectileFiredEventHandler OnPlayerProjectileFired;
    public static void RaiseOnPlayerProjectileFired(int ammo)
    {
        if (OnPlayerProjectileFired != null)
        {
            OnPlayerProjectileFired(ammo);
        }
    }

    /// <summary>
    /// Four positional values. radius and damage are both float and sit next to each other, so a
    /// caller that swaps them compiles silently. For example, passing 50 and 2 in the wrong order
    /// makes handlers read a radius of 50 and a damage of 2.
    /// </summary>
    public delegate void PlayerProjectileHitEventHandler(Vector3 point, float radius, float damage, DamageType type);
    public static event PlayerProjectileHitEventHandler OnPlayerProjectileHit;
    public static void RaiseOnPlayerProjectileHit(Vector3 point, float radius, float damage, DamageType type)
    {
        if (OnPlayerProjectileHit != null)
        {
            OnPlayerProjectileHit(point, radius, damage, type);
        }
    }
    
	/// <summary>
	/// This event has no arguments. Nothing ties it to OnInputReload; a reload input does not raise
	/// it unless some caller invokes this raiser.
	/// </summary>
	public delegate void PlayerBallistaReloadEventHandler();
	public static event PlayerBallistaReloadEventHandler OnPlayerBallistaReload;
	public static void RaiseOnPlayerBallistaReload()
	{
		if (OnPlayerBallistaReload != null)
		{
			OnPlayerBallistaReload();
		}
	}

    #endregion

    #region player ground events

    /// <summary>
    /// Parameterless. Handlers have to query the current elemental state themselves when it fires.
    /// </summary>
    public delegate void ElementalChangedEventHandler();
    public static event ElementalChangedEventHandler OnElementalChanged;
    public static void RaiseOnElementalChanged()
    {
        if (OnElementalChanged != null)
        {
            OnElementalChanged();
        }
    }

    #endregion

    #region gui events

    /// <summary>
    /// The GUI notifications in this region mostly carry no data or a single bool. Each is an
    /// independent list with its own raiser.
    /// </summary>
    public delegate void ShowBuySuccessOsfEventHandler();
    public static event ShowBuySuccessOsfEventHandler OnShowBuySuccessOsf;
    public static void RaiseOnShowBuySuccessOsf()
    {
        if (OnShowBuySuccessOsf != null)
        {
            OnShowBuySuccessOsf();
        }
    }

    /// <summary>
    /// No arguments. Every subscriber gets the same signal.
    /// </summary>
    public delegate void ShowShouChongEventHandler();
    public static event ShowShouChongEventHandler OnShowShouChong;
    public static void RaiseOnShowShouChong()
    {
        if (OnShowShouChong != null)
        {
            OnShowShouChong();
        }
    }

    /// <summary>
    /// No payload. The event is a pure trigger for whatever handlers are attached.
    /// </summary>
    public delegate void ShowLoadingOsfEventHandler();
    public static event ShowLoadingOsfEventHandler OnShowLoadingOsf;
    public static void RaiseOnShowLoadingOsf()
    {
        if (OnShowLoadingOsf != null)
        {
            OnShowLoadingOsf();
        }
    }

    /// <summary>
    /// One event carries both states, true and false, so handlers must branch on the flag. There
    /// are no separate show and hide lists here.
    /// </summary>
    public delegate void ShowFillLightningEventHandler(bool IsFillLightning);
    public static event ShowFillLightningEventHandler OnFillLightning;
    /// <summary>
    /// The flag is forwarded as given. This event is separate from OnLightningFilled and
    /// OnTutorialRefillLightning, and raising it raises neither of them.
    /// </summary>
    public static void RaiseOnFillLightning(bool IsFillLightning)
    {
        if (OnFillLightning != null)
        {
            OnFillLightning(IsFillLightning);
        }
    }

    /// <summary>
    /// Both values of the bool travel through this single list. Subscribers that should react only
    /// to one state must check it.
    /// </summary>
    public delegate void ShowReviveEventHandler(bool IsRevive);
    public static event ShowReviveEventHandler OnRevive;
    public static void RaiseOnRevive(bool IsRevive)
    {
        if (OnRevive != null)
        {
            OnRevive(IsRevive);
        }
    }

    public delegate void ShowFireUnlockedEventHandler(bool IsUnlocked);
    public static event ShowFireUnlockedEventHandler OnFireUnlocked;
    /// <summary>
    /// With no argument, the call sends true. A false value reaches handlers only when a caller
    /// passes it explicitly.
    /// </summary>
    public static void RaiseOnFireUnlocked(bool IsUnlocked = true)
    {
        if (OnFireUnlocked != null)
        {
            OnFireUnlocked(IsUnlocked);
        }
    }

    public delegate void ShowEarthUnlockedEventHandler(bool IsUnlocked);
    public static event ShowEarthUnlockedEventHandler OnEarthUnlocked;
    /// <summary>
    /// Same default as the fire variant: RaiseOnEarthUnlocked() delivers true to every subscriber.
    /// </summary>
    public static void RaiseOnEarthUnlocked(bool IsUnlocked = true)
    {
        if (OnEarthUnlocked != null)
        {
            OnEarthUnlocked(IsUnlocked);
        }
    }

    /// <summary>
    /// Takes no arguments. Unlike the unlock events, it has no flag, so it cannot report being
    /// turned off.
    /// </summary>
    public delegate void ShowLightningUnlimitedEventHandler();
    public static event ShowLightningUnlimitedEventHandler OnLightningUnlimited;
    public static void RaiseOnLightningUnlimited()
    {
        if (OnLightningUnlimited != null)
        {
            OnLightningUnlimited();
        }
    }

    public delegate void ShowChongNengEventHandler(bool IsChongNeng);
    public static event ShowChongNengEventHandler OnChongNeng;
    /// <summary>
    /// The default is true. A caller wanting handlers to see false must pass it explicitly.
    /// </summary>
    public static void RaiseOnChongNeng(bool IsChongNeng = true)
    {
        if (OnChongNeng != null)
        {
            OnChongNeng(IsChongNeng);
        }
    }

    public delegate void ShowManaUnlimitedEventHandler();
    public static event ShowManaUnlimitedEventHandler OnManaUnlimited;
    /// <summary>
    /// Parameterless, and separate from OnDebugUnlimitedMana. Raising one does not reach
    /// subscribers of the other.
    /// </summary>
    public static void RaiseOnManaUnlimited ()
    {
        if (OnManaUnlimited != null)
        {
            OnManaUnlimited();
        }
    }

    #endregion

    #region player events

    /// <summary>
    /// A single list serves every ground power type. Handlers receive the GROUND_POWER_TYPE value
    /// and must branch on it themselves.
    /// </summary>
    public delegate void PlayerElementalFiredEventHandler(float ammo, GROUND_POWER_TYPE gpt);
    public static event PlayerElementalFiredEventHandler OnPlayerElementalFired;
    public static void RaiseOnPlayerElementalFired(float ammo, GROUND_POWER_TYPE gpt)
    {
        if (OnPlayerElementalFired != null)
        {
            OnPlayerElementalFired(ammo, gpt);
        }
    }

    /// <summary>
    /// Passes the WeaponBallista reference through unchanged, so handlers see that object's current
    /// state when they read it.
    /// </summary>
    public delegate void PlayerBallistaUpgradeSuccessEventHandler(WeaponBallista ballista);
    public static event PlayerBallistaUpgradeSuccessEventHandler OnPlayerBallistaUpgradeSuccess;
    public static void RaiseOnPlayerBallistaUpgradeSuccess(WeaponBallista ballista)
    {
        if (OnPlayerBallistaUpgradeSuccess != null)
        {
            OnPlayerBallistaUpgradeSuccess(ballista);
        }
    }

    /// <summary>
    /// Sends the PlayerWall reference as given. This is distinct from OnPlayerUpgradeWall, which
    /// carries no wall and fires from its own raiser.
    /// </summary>
    public delegate void PlayerWallUpgradeSuccessEventHandler(PlayerWall wall);
    public static event PlayerWallUpgradeSuccessEventHandler OnPlayerWallUpgradeSuccess;
    public static void RaiseOnPlayerWallUpgradeSuccess(PlayerWall wall)
    {
        if (OnPlayerWallUpgradeSuccess != null)
        {
            OnPlayerWallUpgradeSuccess(wall);
        }
    }

    /// <summary>
    /// No arguments. Handlers get no indication of which elemental was upgraded.
    /// </summary>
    public delegate void PlayerElementalUpgradeSuccessEventHandler();
    public static event PlayerElementalUpgradeSuccessEventHandler OnPlayerElementalUpgradeSuccess;
    public static void RaiseOnPlayerElementalUpgradeSuccess()
    {
        if (OnPlayerElementalUpgradeSuccess != null)
        {
            OnPlayerElementalUpgradeSuccess();
        }
    }

    /// <summary>
    /// The UpgradeStat value is forwarded unchecked. A single list covers every stat type.
    /// </summary>
    public delegate void PlayerStatUpgradeSuccessEventHandler(UpgradeStat type);
    public static event PlayerStatUpgradeSuccessEventHandler OnPlayerStatUpgradeSuccess;
    public static void RaiseOnPlayerStatUpgradeSuccess(UpgradeStat type)
    {
        if (OnPlayerStatUpgradeSuccess != null)
        {
            OnPlayerStatUpgradeSuccess(type);
        }
    }

    /// <summary>
    /// Both parameters are float and positional. Swapping ammo and time compiles, and every handler
    /// would then read the wrong values.
    /// </summary>
    public delegate void LightningUsedEventHandler(float ammo, float time);
    public static event LightningUsedEventHandler OnLightningUsed;
    public static void RaiseOnLightningUsed(float ammo, float time)
    {
        if (OnLightningUsed != null)
        {
            OnLightningUsed(ammo, time);
        }
    }

    /// <summary>
    /// Only the ammo value is sent. This event is independent of OnLightningFilled and
    /// OnFillLightning.
    /// </summary>
    public delegate void LightningBarFullEventHandler(float ammo);
    public static event LightningBarFullEventHandler OnLightningBarFull;
    public static void RaiseOnLightningBarFull(float ammo)
    {
        if (OnLightningBarFull != null)
        {
            OnLightningBarFull(ammo);
        }
    }

    /// <summary>
    /// Carries an int damage amount. OnPlayerTookDamage below is a different list and carries a
    /// PlayerWall instead, so a handler has to pick the one whose payload it needs.
    /// </summary>
    public delegate void PlayerTakeDamageEventHandler(int damage);
    public static event PlayerTakeDamageEventHandler OnPlayerTakeDamage;
    public static void RaiseOnPlayerTakeDamage(int damage)
    {
        if (OnPlayerTakeDamage != null)
        {
            OnPlayerTakeDamage(damage);
        }
    }

    /// <summary>
    /// No payload. Raising it has no effect on any other event here.
    /// </summary>
    public delegate void PlayerDiedEventHandler();
    public static event PlayerDiedEventHandler OnPlayerDied;
    public static void RaiseOnPlayerDied()
    {
        if (OnPlayerDied != null)
        {
            OnPlayerDied();
        }
    }

    /// <summary>
    /// Parameterless request, separate from OnPlayerWallUpgradeSuccess. Nothing here raises the
    /// success event in response.
    /// </summary>
    public delegate void PlayerUpgradeWallEventHandler();
    public static event PlayerUpgradeWallEventHandler OnPlayerUpgradeWall;
    public static void RaiseOnPlayerUpgradeWall()
    {
        if (OnPlayerUpgradeWall != null)
        {
            OnPlayerUpgradeWall();
        }
    }

    /// <summary>
    /// The ballista part enum is forwarded unchanged. OnDebugUpgradeBallistaEventHandler has the
    /// same parameter but is a separate list.
    /// </summary>
    public delegate void PlayerUpgradeBallistaEventHandler(PLAYER_BALLISTA_PARTS part);
    public static event PlayerUpgradeBallistaEventHandler OnPlayerUpgradeBallista;
    public static void RaiseOnPlayerUpgradeBallista(PLAYER_BALLISTA_PARTS part)
    {
        if (OnPlayerUpgradeBallista != null)
        {
            OnPlayerUpgradeBallista(part);
        }
    }

    /// <summary>
    /// Same event name pattern as OnPlayerTakeDamage but a different signature: it sends a
    /// PlayerWall rather than an amount.
    /// </summary>
    public delegate void PlayerTookDamageEventHandler(PlayerWall wall);
    public static event PlayerTookDamageEventHandler OnPlayerTookDamage;
    public static void RaiseOnPlayerTookDamage(PlayerWall wall)
    {
        if (OnPlayerTookDamage != null)
        {
            OnPlayerTookDamage(wall);
        }
    }

    /// <summary>
    /// Forwards the mana value as a float. No clamping is done here, so negative values or values
    /// above any maximum pass straight through.
    /// </summary>
    public delegate void PlayerManaValueEventHandler(float mana);
    public static event PlayerManaValueEventHandler OnPlayerManaValue;
    public static void RaiseOnPlayerManaValue(float mana)
    {
        if (OnPlayerManaValue != null)
        {
            OnPlayerManaValue(mana);
        }
    }

    /// <summary>
    /// Shares the float signature with OnPlayerManaValue. A handler attached to the wrong one
    /// compiles and runs at the other moment.
    /// </summary>
    public delegate void NotEnoughManaEventHandler(float mana);
    public static event NotEnoughManaEventHandler OnNotEnoughMana;
    public static void RaiseOnNotEnoughMana(float mana)
    {
        if (OnNotEnoughMana != null)
        {
            OnNotEnoughMana(mana);
        }
    }


    /// <summary>
    /// The change request and its success are two lists with identical signatures. Raising this one
    /// does not raise the success event; that fires only when some caller invokes its own raiser.
    /// </summary>
    public delegate void PlayerChangeGroundWeaponEventHandler(GROUND_POWER_TYPE current);
    public static event PlayerChangeGroundWeaponEventHandler OnPlayerChangeGroundWeapon;
    public static void RaiseOnPlayerChangeGroundWeapon(GROUND_POWER_TYPE current)
    {
        if (OnPlayerChangeGroundWeapon != null)
        {
            OnPlayerChangeGroundWeapon(current);
        }
    }

    /// <summary>
    /// Handlers here receive the same GROUND_POWER_TYPE value shape as the request event. Keeping
    /// the two distinct lets listeners react only after a change has been confirmed by whoever
    /// raises this.
    /// </summary>
    public delegate void PlayerChangeGroundWeaponSuccessEventHandler(GROUND_POWER_TYPE current);
    public static event PlayerChangeGroundWeaponSuccessEventHandler OnPlayerChangeGroundWeaponSuccess;
    public static void RaiseOnPlayerChangeGroundWeaponSuccess(GROUND_POWER_TYPE current)
    {
        if (OnPlayerChangeGroundWeaponSuccess != null)
        {
            OnPlayerChangeGroundWeaponSuccess(current);
        }
    }

    /// <summary>
    /// No arguments. Subscribers must read the new level from wherever it is stored.
    /// </summary>
    public delegate void PlayerLevelUpEventHandler();
    public static event PlayerLevelUpEventHandler OnPlayerLevelUp;
    public static void RaiseOnPlayerLevelUp()
    {
        if (OnPlayerLevelUp != null)
        {
            OnPlayerLevelUp();
        }
    }

    #endregion

    #region input events

    /// <summary>
    /// The one-vector and three-vector events share the Vector3 signature but are separate lists. A
    /// handler attached to the wrong one still compiles.
    /// </summary>
    public delegate void InputOneVectorEventHandler(Vector3 point);
    public static event InputOneVectorEventHandler OnInputOneVector;
    public static void RaiseOnInputOneVector(Vector3 point)
    {
        if (OnInputOneVector != null)
        {
            OnInputOneVector(point);
        }
    }

    /// <summary>
    /// start comes before end. Reversing them compiles and hands every subscriber a reversed pair.
    /// </summary>
    public delegate void InputTwoVectorEventHandler(Vector3 start, Vector3 end);
    public static event InputTwoVectorEventHandler OnInputTwoVector;
    public static void RaiseOnInputTwoVector(Vector3 start, Vector3 end)
    {
        if (OnInputTwoVector != null)
        {
            OnInputTwoVector(start, end);
        }
    }

    /// <summary>
    /// Identical in shape to OnInputOneVector. Only the event chosen at the += site decides which
    /// input it follows.
    /// </summary>
    public delegate void InputThreeVectorEventHandler(Vector3 point);
    public static event InputThreeVectorEventHandler OnInputThreeVector;
    public static void RaiseOnInputThreeVector(Vector3 point)
    {
        if (OnInputThreeVector != null)
        {
            OnInputThreeVector(point);
        }
    }

    /// <summary>
    /// Parameterless. It is independent of OnPlayerBallistaReload, and raising one leaves the
    /// other's subscribers untouched.
    /// </summary>
    public delegate void InputReloadEventHandler();
    public static event InputReloadEventHandler OnInputReload;
    public static void RaiseOnInputReload()
    {
        if (OnInputReload != null)
        {
            OnInputReload();
        }
    }

    /// <summary>
    /// Carries no data. It is a bare input signal.
    /// </summary>
    public delegate void InputVoidEventHandler();
    public static event InputVoidEventHandler OnInputVoid;
    public static void RaiseOnInputVoid()
    {
        if (OnInputVoid != null)
        {
            OnInputVoid();
        }
    }

    #endregion

    #region level events

    /// <summary>
    /// Most level events pass a BattleManager reference unchanged. Each has its own list, and none
    /// of these raisers calls another.
    /// </summary>
    public delegate void LevelLoadedEventHandler(BattleManager level);
    public static event LevelLoadedEventHandler OnLevelLoaded;
    public static void RaiseOnLevelLoaded(BattleManager level)
    {
        if (OnLevelLoaded != null)
        {
            OnLevelLoaded(level);
        }
    }

    /// <summary>
    /// Handlers receive the same BattleManager object the caller holds. This event is separate from
    /// OnBattleOverStatsUpdated, which adds the numeric results.
    /// </summary>
    public delegate void BattleOverEventHandler(BattleManager battle);
    public static event BattleOverEventHandler OnBattleOver;
    public static void RaiseOnBattleOver(BattleManager battle)
    {
        if (OnBattleOver != null)
        {
            OnBattleOver(battle);
        }
    }

    /// <summary>
    /// number, isWon and isLeveledUp are positional. The two bools sit side by side, so a call that
    /// passes them in the wrong order compiles and flips their meaning for every handler.
    /// </summary>
    public delegate void BattleOverStatsUpdatedEventHandler(BattleManager battle, int number, bool isWon, bool isLeveledUp);
    public static event BattleOverStatsUpdatedEventHandler OnBattleOverStatsUpdated;
    public static void RaiseOnBattleOverStatsUpdated(BattleManager battle, int number, bool isWon, bool isLeveledUp)
    {
        if (OnBattleOverStatsUpdated != null)
        {
            OnBattleOverStatsUpdated(battle, number, isWon, isLeveledUp);
        }
    }

    /// <summary>
    /// Passes the BattleManager on as given. A null reference reaches handlers unchecked.
    /// </summary>
    public delegate void BattleStartedEventHandler(BattleManager battle);
    public static event BattleStartedEventHandler OnBattleStarted;
    public static void RaiseOnBattleStarted(BattleManager battle)
    {
        if (OnBattleStarted != null)
        {
            OnBattleStarted(battle);
        }
    }

    /// <summary>
    /// Same BattleManager payload as the other level events, on its own list.
    /// </summary>
    public delegate void LevelDayStartEventHandler(BattleManager level);
    public static event LevelDayStartEventHandler OnLevelDayStart;
    public static void RaiseOnLevelDayStart(BattleManager level)
    {
        if (OnLevelDayStart != null)
        {
            OnLevelDayStart(level);
        }
    }   

    /// <summary>
    /// Separate from OnBattleOver and OnLevelGameOver. A caller wanting all three sets of listeners
    /// notified must raise each one.
    /// </summary>
    public delegate void BattleWonEventHandler(BattleManager level);
    public static event BattleWonEventHandler OnBattleWon;
    public static void RaiseOnBattleWon(BattleManager level)
    {
        if (OnBattleWon != null)
        {
            OnBattleWon(level);
        }
    }

    /// <summary>
    /// The int is forwarded without any range check.
    /// </summary>
    public delegate void UpdateLabelEventHandler(int num);
    public static event UpdateLabelEventHandler OnUpdateLabel;
    public static void RaiseOnUpdateLabel(int num)
    {
        if (OnUpdateLabel != null)
        {
            OnUpdateLabel(num);
        }
    }

    /// <summary>
    /// No payload. Subscribers get only the signal.
    /// </summary>
    public delegate void GameAbortedEventHandler();
    public static event GameAbortedEventHandler OnGameAborted;
    public static void RaiseOnGameAborted()
    {
        if (OnGameAborted != null)
        {
            OnGameAborted();
        }
    }

 
    /// <summary>
    /// Shares the BattleManager signature with the battle events. The list chosen at subscription
    /// decides which moment a handler reacts to.
    /// </summary>
    public delegate void LevelGameOverEventHandler(BattleManager level);
    public static event LevelGameOverEventHandler OnLevelGameOver;
    public static void RaiseOnLevelGameOver(BattleManager level)
    {
        if (OnLevelGameOver != null)
        {
            OnLevelGameOver(level);
        }
    }

    /// <summary>
    /// One event carries both states, so handlers must branch on the spawn flag.
    /// </summary>
    public delegate void LevelManagerTogglePickupsEventHandler(bool spawn);
    public static event LevelManagerTogglePickupsEventHandler OnLevelManagerTogglePickups;
    public static void RaiseOnLevelManagerTogglePickups(bool spawn)
    {
        if (OnLevelManagerTogglePickups != null)
        {
            OnLevelManagerTogglePickups(spawn);
        }
    }
    
    /// <summary>
    /// count and gold are two adjacent ints. Swapping them compiles; for example, a streak of 5
    /// worth 100 gold would reach handlers as a streak of 100 worth 5.
    /// </summary>
    public delegate void LevelManagerKillstreakEventHandler (int count, int gold);
    public static event LevelManagerKillstreakEventHandler OnLevelManagerKillstreak;
    public static void RaiseOnLevelManagerKillstreak(int count, int gold)
    {
        if (OnLevelManagerKillstreak != null)
        {
            OnLevelManagerKillstreak(count, gold);
        }
    }

    /// <summary>
    /// Parameterless trigger.
    /// </summary>
    public delegate void LevelManagerHeadStartUsedEventHandler();
    public static event LevelManagerHeadStartUsedEventHandler OnLevelManagerHeadStartUsed;
    public static void RaiseOnLevelManagerHeadStartUsed()
    {
        if (OnLevelManagerHeadStartUsed != null)
        {
            OnLevelManagerHeadStartUsed();
        }
    }
    
    /// <summary>
    /// No arguments. Handlers must read the new difficulty elsewhere, unlike
    /// OnDebugDifficultyChange, which sends it as an int.
    /// </summary>
    public delegate void DifficultyChangeEventHandler();
    public static event DifficultyChangeEventHandler OnDifficultyChange;
    public static void RaiseOnDifficultyChange()
    {
        if (OnDifficultyChange != null)
        {
            OnDifficultyChange();
        }
    }

    /// <summary>
    /// Both pausing and resuming travel through this one list, so handlers must act on the pause
    /// flag rather than on the fact that the event fired.
    /// </summary>
    public delegate void GamePausedEventHandler(bool pause);
    public static event GamePausedEventHandler OnGamePaused;
    public static void RaiseOnGamePaused(bool pause)
    {
        if (OnGamePaused != null)
        {
            OnGamePaused(pause);
        }
    }

	#endregion

    #region file manager events

    /// <summary>
    /// transferTime and filesLoadingTime are adjacent floats, and swapping them compiles. The
    /// transferError string is forwarded as given, whether null, empty or filled.
    /// </summary>
    public delegate void FileManagerReadyEventHandler(bool online, float transferTime, float filesLoadingTime, string transferError);
	public static event FileManagerReadyEventHandler OnFileManagerReady;
	public static void RaiseOnFileManagerReady(bool online, float transferTime, float filesLoadingTime, string transferError)
	{
        if (OnFileManagerReady != null)
        {
            OnFileManagerReady(online, transferTime, filesLoadingTime, transferError);
        }
    }

	/// <summary>
	/// Parameterless. The raiser does nothing beyond notifying whoever is attached.
	/// </summary>
	public delegate void MandatoryUpdateEventHandler();
	public static event MandatoryUpdateEventHandler OnMandatoryUpdate;
	public static void RaiseOnMandatoryUpdate()
	{
		if (OnMandatoryUpdate != null)
		{
			OnMandatoryUpdate();
		}
	}

	#endregion

    #region persistance/engagement events

    /// <summary>
    /// The gold amount is an int passed unchanged. This list is separate from OnAddGold, so raising
    /// one does not notify the other's handlers.
    /// </summary>
    public delegate void BattleGoldReceivedEventHandler(int amount);
    public static event BattleGoldReceivedEventHandler OnBattleGoldReceived;
    public static void RaiseOnBattleGoldReceived(int amount)
    {
        if (OnBattleGoldReceived != null)
        {
            OnBattleGoldReceived(amount);
        }
    }

    #endregion

    #region gui events

    /// <summary>
    /// Shown and hidden are separate lists with the same MenuScreen signature. A handler attached
    /// to the wrong one compiles.
    /// </summary>
    public delegate void UIMenuShownEventHandler(MenuScreen screen);
	public static event UIMenuShownEventHandler OnUIMenuShown;
	public static void RaiseOnUIMenuShown(MenuScreen screen)
	{
		if (OnUIMenuShown != null)
		{
			OnUIMenuShown(screen);
		}
	}
	
	/// <summary>
	/// Forwards the MenuScreen reference unchanged.
	/// </summary>
	public delegate void UIMenuHiddenEventHandler(MenuScreen screen);
	public static event UIMenuHiddenEventHandler OnUIMenuHidden;
	public static void RaiseOnUIMenuHidden(MenuScreen screen)
	{
		if (OnUIMenuHidden != null)
		{
			OnUIMenuHidden(screen);
		}
	}

	/// <summary>
	/// The screen comes first, then the button name as a string. Null or empty button names are not
	/// filtered.
	/// </summary>
	public delegate void UIMenuButtonEventHandler(MenuScreen screen, string button);
	public static event UIMenuButtonEventHandler OnUIMenuButton;
	public static void RaiseOnUIMenuButton(MenuScreen screen, string button)
	{
		if (OnUIMenuButton != null)
		{
			OnUIMenuButton(screen, button);
		}
	}

    /// <summary>
    /// The show, hide and signal events all take one string. Only the list a handler joins decides
    /// which of the three it follows.
    /// </summary>
    public delegate void GUIShowOSFEventHandler(string osf);
    public static event GUIShowOSFEventHandler OnGUIShowOSF;
    public static void RaiseOnGUIShowOSF(string osf)
    {
        if (OnGUIShowOSF != null)
        {
            OnGUIShowOSF(osf);
        }
    }

    /// <summary>
    /// Separate from OnGUIShowOSF, so raising a hide does not reach show subscribers.
    /// </summary>
    public delegate void GUIHideOSFEventHandler(string osf);
    public static event GUIHideOSFEventHandler OnGUIHideOSF;
    public static void RaiseOnGUIHideOSF(string osf)
    {
        if (OnGUIHideOSF != null)
        {
            OnGUIHideOSF(osf);
        }
    }

    /// <summary>
    /// Same string signature as the show and hide events, on its own list.
    /// </summary>
    public delegate void GUISignalOSFEventHandler(string osf);
    public static event GUISignalOSFEventHandler OnGUISignalOSF;
    public static void RaiseOnGUISignalOSF(string osf)
    {
        if (OnGUISignalOSF != null)
        {
            OnGUISignalOSF(osf);
        }
    }

	/// <summary>
	/// The int is forwarded without a sign check, so a negative value reaches handlers as is.
	/// </summary>
	public delegate void AddGoldEventHandler(int gold);
	public static event AddGoldEventHandler OnAddGold;
	public static void RaiseOnAddGold(int gold)
	{
		if (OnAddGold != null)
		{
			OnAddGold(gold);
		}
	}

    #endregion

    #region menu screen events
	
	/// <summary>
	/// The delegate's default value never applies here, because the raiser always passes the
	/// argument explicitly. Only the raiser's own default of false matters to callers.
	/// </summary>
	public delegate void UIMenuScreenMainMenuButtonPlayEventHandler(bool immidiateTransition = false);
	public static event UIMenuScreenMainMenuButtonPlayEventHandler OnUIMenuScreenMainMenuButtonPlay;
	/// <summary>
	/// RaiseOnUIMenuScreenMainMenuButtonPlay() with no argument sends false. Handlers see true only
	/// when the caller asks for it.
	/// </summary>
	public static void RaiseOnUIMenuScreenMainMenuButtonPlay(bool immidiateTransition = false)
	{
		if (OnUIMenuScreenMainMenuButtonPlay != null)
		{
			OnUIMenuScreenMainMenuButtonPlay(immidiateTransition);
		}
	}
	
	/// <summary>
	/// Both on and off go through one list, so handlers must read the turnOn flag.
	/// </summary>
	public delegate void UIMenuScreenOptionsButtonSoundEventHandler(bool turnOn);
	public static event UIMenuScreenOptionsButtonSoundEventHandler OnUIMenuScreenOptionsButtonSound;
	public static void RaiseOnUIMenuScreenOptionsButtonSound(bool turnOn)
	{
		if (OnUIMenuScreenOptionsButtonSound != null)
		{
			OnUIMenuScreenOptionsButtonSound(turnOn);
		}
	}
	
	/// <summary>
	/// Same shape as the sound option event but a separate list, so music and sound handlers are
	/// not mixed.
	/// </summary>
	public delegate void UIMenuScreenOptionsButtonMusicEventHandler(bool turnOn);
	public static event UIMenuScreenOptionsButtonMusicEventHandler OnUIMenuScreenOptionsButtonMusic;
	public static void RaiseOnUIMenuScreenOptionsButtonMusic(bool turnOn)
	{
		if (OnUIMenuScreenOptionsButtonMusic != null)
		{
			OnUIMenuScreenOptionsButtonMusic(turnOn);
		}
	}

	/// <summary>
	/// No arguments. It is a bare signal.
	/// </summary>
	public delegate void UIMenuMainMenuButtonMoreGamesEventHandler();
    public static event UIMenuMainMenuButtonMoreGamesEventHandler OnUIMenuMainMenuButtonMoreGames;
    public static void RaiseOnUIMenuMainMenuButtonMoreGames()
    {
        if (OnUIMenuMainMenuButtonMoreGames != null)
        {
			OnUIMenuMainMenuButtonMoreGames();
        }
    }

	#endregion

	# region game events
	
	/// <summary>
	/// The game events in this region all take no arguments, and each has its own invocation list.
	/// </summary>
	public delegate void FirstGameMenuDisplayedEventHandler();
	public static event FirstGameMenuDisplayedEventHandler OnFirstGameMenuDisplayed;
	public static void RaiseOnFirstGameMenuDisplayed()
	{
		if (OnFirstGameMenuDisplayed != null)
		{
			OnFirstGameMenuDisplayed();
		}
	}
	
	/// <summary>
	/// Parameterless. Subscribers attached after it has fired are not called retroactively.
	/// </summary>
	public delegate void GameLoadedEventHandler();
	public static event GameLoadedEventHandler OnGameLoaded;
	public static void RaiseOnGameLoaded()
	{
		if (OnGameLoaded != null)
		{
			OnGameLoaded();
		}
	}
	
	/// <summary>
	/// No payload. It is independent of the information-displayed event that follows.
	/// </summary>
	public delegate void AgeGatingDateDisplayedEventHandler();
	public static event AgeGatingDateDisplayedEventHandler OnAgeGatingDateDisplayed;
	public static void RaiseOnAgeGatingDateDisplayed()
	{
		if (OnAgeGatingDateDisplayed != null)
		{
			OnAgeGatingDateDisplayed();
		}
	}
	
	/// <summary>
	/// Separate from OnAgeGatingDateDisplayed. A caller must raise each of the two explicitly.
	/// </summary>
	public delegate void AgeGatingInformationDisplayedEventHandler();
	public static event AgeGatingInformationDisplayedEventHandler OnAgeGatingInformationDisplayed;
	public static void RaiseOnAgeGatingInformationDisplayed()
	{
		if (OnAgeGatingInformationDisplayed != null)
		{
			OnAgeGatingInformationDisplayed();
		}
	}
	
	/// <summary>
	/// Parameterless trigger.
	/// </summary>
	public delegate void StoryScreenDisplayedEventHandler();
	public static event StoryScreenDisplayedEventHandler OnStoryScreenDisplayed;
	public static void RaiseOnStoryScreenDisplayed()
	{
		if (OnStoryScreenDisplayed != null)
		{
			OnStoryScreenDisplayed();
		}
	}
	
	#endregion

    #region tutorial system events

	/// <summary>
	/// Closed, shown and hidden are three lists with the same TutorialMessage signature, and
	/// raising one never raises the others.
	/// </summary>
	public delegate void TutorialMessageClosedEventHandler(TutorialMessage t);
	public static event TutorialMessageClosedEventHandler OnTutorialMessageClosed;
	public static void RaiseOnTutorialMessageClosed(TutorialMessage t)
	{
		if (OnTutorialMessageClosed != null)
		{
			OnTutorialMessageClosed(t);
		}
	}

	/// <summary>
	/// Forwards the parameter unchanged to each subscriber.
	/// </summary>
	public delegate void TutorialMessageShownEventHandler(TutorialMessage t);
	public static event TutorialMessageShownEventHandler OnTutorialMessageShown;
	public static void RaiseOnTutorialMessageShown(TutorialMessage t)
	{
		if (OnTutorialMessageShown != null)
		{
			OnTutorialMessageShown(t);
		}
	}
	
	/// <summary>
	/// Same signature as the shown and closed events. Only the subscription site decides which one
	/// a handler follows.
	/// </summary>
	public delegate void TutorialMessageHiddenEventHandler(TutorialMessage t);
	public static event TutorialMessageHiddenEventHandler OnTutorialMessageHidden;
	public static void RaiseOnTutorialMessageHidden(TutorialMessage t)
	{
		if (OnTutorialMessageHidden != null)
		{
			OnTutorialMessageHidden(t);
		}
	}

	/// <summary>
	/// No arguments. It is distinct from OnLevelDayStart, which carries a BattleManager.
	/// </summary>
	public delegate void TutorialDayStartEventHandler();
	public static event TutorialDayStartEventHandler OnTutorialDayStart;
	public static void RaiseOnTutorialDayStart()
	{
		if (OnTutorialDayStart != null)
		{
			OnTutorialDayStart();
		}
	}

	/// <summary>
	/// Sends an int that is forwarded without a range check.
	/// </summary>
	public delegate void TutorialWaveOverEventHandler(int lastDifficulty);
	public static event TutorialWaveOverEventHandler OnTutorialWaveOver;
	public static void RaiseOnTutorialWaveOver(int lastDifficulty)
	{
		if (OnTutorialWaveOver != null)
		{
			OnTutorialWaveOver(lastDifficulty);
		}
	}

	/// <summary>
	/// Parameterless, and separate from OnDebugRefillMana and OnManaFilled. Raising this one
	/// notifies only its own subscribers.
	/// </summary>
	public delegate void TutorialRefillManaEventHandler();
	public static event TutorialRefillManaEventHandler OnTutorialRefillMana;
	public static void RaiseOnTutorialRefillMana()
	{
		if (OnTutorialRefillMana != null)
		{
			OnTutorialRefillMana();
		}
	}

	/// <summary>
	/// No payload. It is independent of OnLightningFilled and OnFillLightning.
	/// </summary>
	public delegate void TutorialRefillLightningEventHandler();
	public static event TutorialRefillLightningEventHandler OnTutorialRefillLightning;
	public static void RaiseOnTutorialRefillLightning()
	{
		if (OnTutorialRefillLightning != null)
		{
			OnTutorialRefillLightning();
		}
	}

	/// <summary>
	/// Parameterless trigger, with no link to OnTutorialDayStart.
	/// </summary>
	public delegate void TutorialDayEndEventHandler();
	public static event TutorialDayEndEventHandler OnTutorialDayEnd;
	public static void RaiseOnTutorialDayEnd()
	{
		if (OnTutorialDayEnd != null)
		{
			OnTutorialDayEnd();
		}
	}

	/// <summary>
	/// No arguments. Each subscriber decides what it resets when this fires.
	/// </summary>
	public delegate void ResetTutorialTriggersEventHandler();
	public static event ResetTutorialTriggersEventHandler OnResetTutorialTriggers;
	public static void RaiseOnResetTutorialTriggers()
	{
		if (OnResetTutorialTriggers != null)
		{
			OnResetTutorialTriggers();
		}
	}

    /// <summary>
    /// Parameterless.
    /// </summary>
    public delegate void TutorialOkPressedEventHandler();
    public static event TutorialOkPressedEventHandler OnTutorialOkPressed;
    public static void RaiseOnTutorialOkPressed()
    {
        if (OnTutorialOkPressed != null)
        {
            OnTutorialOkPressed();
        }
    }
    
    /// <summary>
    /// No payload. The raiser does not unsubscribe anything itself.
    /// </summary>
    public delegate void DisableTutorialsEventHandler();
    public static event DisableTutorialsEventHandler OnDisableTutorials;
    public static void RaiseOnDisableTutorials()
    {
        if (OnDisableTutorials != null)
        {
            OnDisableTutorials();
        }
    }
    
    #endregion

    #region promotion events

	/// <summary>
	/// Parameterless. It is separate from OnResetTutorialTriggers.
	/// </summary>
	public delegate void ResetPromotionTriggersEventHandler();
	public static event ResetPromotionTriggersEventHandler OnResetPromotionTriggers;
	public static void RaiseOnResetPromotionTriggers()
	{
		if (OnResetPromotionTriggers != null)
		{
			OnResetPromotionTriggers();
		}
	}

    #endregion
    
	#region session events

	/// <summary>
	/// No arguments.
	/// </summary>
	public delegate void SessionTimeoutEventHandler();
	public static event SessionTimeoutEventHandler OnSessionTimeout;
	public static void RaiseOnSessionTimeout()
	{
		if (OnSessionTimeout != null)
		{
			OnSessionTimeout();
		}
	}
	
	/// <summary>
	/// Parameterless. Handlers must do their own clearing when it fires.
	/// </summary>
	public delegate void ResetProfileEventHandler();
	public static event ResetProfileEventHandler OnResetProfile;
	public static void RaiseOnResetProfile()
	{
		if (OnResetProfile != null)
		{
			OnResetProfile();
		}
	}
	
	/// <summary>
	/// No payload.
	/// </summary>
	public delegate void AchievementsAuthenticatedEventHandler();
	public static event AchievementsAuthenticatedEventHandler OnAchievementsAuthenticated;
	public static void RaiseOnAchievementsAuthenticated()
	{
		if (OnAchievementsAuthenticated != null)
		{
			OnAchievementsAuthenticated();
		}
	}
	
	#endregion
	
    #region store events

    /// <summary>
    /// The two values are forwarded positionally exactly as received.
    /// </summary>
    public delegate void StoreRefreshCompleteEventHandler(bool b, string s);
	public static event StoreRefreshCompleteEventHandler OnStoreRefreshComplete;
    public static void RaiseOnStoreRefreshComplete(bool b, string s)
    {
        if (OnStoreRefreshComplete != null)
        {
            OnStoreRefreshComplete(b,s);
        }
    }


    /// <summary>
    /// In this event and in every cancelled event, price is a string. The crystals, coin doubler
    /// and gold completion events send it as a float, so a handler that compares the two must
    /// convert between them.
    /// </summary>
    public delegate void StoreItemTransactionCompleteEventHandler(string id, string title, string price, string currency, bool success, string message);
    public static event StoreItemTransactionCompleteEventHandler OnStoreItemTransactionComplete;
    public static void RaiseOnStoreItemTransactionComplete(string id, string title, string price, string currency, bool success, string message)
    {
        if (OnStoreItemTransactionComplete != null)
        {
            OnStoreItemTransactionComplete(id, title, price, currency, success, message);
        }
    }

    /// <summary>
    /// Seven positional parameters, several of them adjacent strings. Swapping id, title, currency,
    /// message or source compiles silently.
    /// </summary>
    public delegate void StoreCrystalsTransactionCompleteEventHandler(string id, string title, float price, string currency, bool success, string message, string source);
    public static event StoreCrystalsTransactionCompleteEventHandler OnStoreCrystalsTransactionComplete;
    public static void RaiseOnStoreCrystalsTransactionComplete(string id, string title, float price, string currency, bool success, string message, string source)
    {
        if (OnStoreCrystalsTransactionComplete != null)
        {
            OnStoreCrystalsTransactionComplete(id, title, price, currency, success, message, source);
        }
    }

    /// <summary>
    /// Same seven-parameter shape as the crystals and gold completion events. A handler method can
    /// be attached to any of the three lists, and only the += site decides which purchases it sees.
    /// </summary>
    public delegate void StoreCoinDoublerTransactionCompleteEventHandler(string id, string title, float price, string currency, bool success, string message, string source);
    public static event StoreCoinDoublerTransactionCompleteEventHandler OnStoreCoinDoublerTransactionComplete;
    public static void RaiseOnStoreCoinDoublerTransactionComplete(string id, string title, float price, string currency, bool success, string message, string source)
    { 
        if (OnStoreCoinDoublerTransactionComplete != null)
        {
            OnStoreCoinDoublerTransactionComplete(id, title, price, currency, success, message, source);
        }
    }

    /// <summary>
    /// The starting events for crystals, coin doubler and gold each take one id string on separate
    /// lists.
    /// </summary>
    public delegate void StoreCrystalsStartingTransactionEventHandler(string id);
    public static event StoreCrystalsStartingTransactionEventHandler OnStoreCrystalsStartingTransaction;
    public static void RaiseOnStoreCrystalsStartingTransaction(string id)
    {
        if (OnStoreCrystalsStartingTransaction != null)
        {
            OnStoreCrystalsStartingTransaction(id);
        }
    }

    /// <summary>
    /// Forwards the id unchanged, including null.
    /// </summary>
    public delegate void StoreCoinDoublerStartingTransactionEventHandler(string id);
    public static event StoreCoinDoublerStartingTransactionEventHandler OnStoreCoinDoublerStartingTransaction;
    public static void RaiseOnStoreCoinDoublerStartingTransaction(string id)
    {
        if (OnStoreCoinDoublerStartingTransaction != null)
        {
            OnStoreCoinDoublerStartingTransaction(id);
        }
    }

    /// <summary>
    /// Four strings in a row. Any reordering at the call site compiles and feeds mismatched values
    /// to every handler.
    /// </summary>
    public delegate void StoreItemTransactionCancelledEventHandler(string id, string title, string price, string currency);
    public static event StoreItemTransactionCancelledEventHandler OnStoreItemTransactionCancelled;
    public static void RaiseOnStoreItemTransactionCancelled(string id, string title, string price, string currency)
    {
        if (OnStoreItemTransactionCancelled != null)
        {
            OnStoreItemTransactionCancelled(id, title, price, currency);
        }
    }

    /// <summary>
    /// Same signature as the other cancelled events but a separate list.
    /// </summary>
    public delegate void StoreCrystalsTransactionCancelledEventHandler(string id, string title, string price, string currency);
    public static event StoreCrystalsTransactionCancelledEventHandler OnStoreCrystalsTransactionCancelled;
    public static void RaiseOnStoreCrystalsTransactionCancelled(string id, string title, string price, string currency)
    {
        if (OnStoreCrystalsTransactionCancelled != null)
        {
            OnStoreCrystalsTransactionCancelled(id, title, price, currency);
        }
    }

    /// <summary>
    /// The id, title, price and currency are all strings forwarded as given.
    /// </summary>
    public delegate void StoreCoinDoublerTransactionCancelledEventHandler(string id, string title, string price, string currency);
    public static event StoreCoinDoublerTransactionCancelledEventHandler OnStoreCoinDoublerTransactionCancelled;
    public static void RaiseOnStoreCoinDoublerTransactionCancelled(string id, string title, string price, string currency)
    {
        if (OnStoreCoinDoublerTransactionCancelled != null)
        {
            OnStoreCoinDoublerTransactionCancelled(id, title, price, currency);
        }
    }

    /// <summary>
    /// price is a float here, while OnStoreGoldTransactionCancelled sends it as a string.
    /// </summary>
    public delegate void StoreGoldTransactionCompleteEventHandler(string id, string title, float price, string currency, bool success, string message, string source);
    public static event StoreGoldTransactionCompleteEventHandler OnStoreGoldTransactionComplete;
    public static void RaiseOnStoreGoldTransactionComplete(string id, string title, float price, string currency, bool success, string message, string source)
    {
        if (OnStoreGoldTransactionComplete != null)
        {
            OnStoreGoldTransactionComplete(id, title, price, currency, success, message, source);
        }
    }

    /// <summary>
    /// Takes one id string on its own list.
    /// </summary>
    public delegate void StoreGoldStartingTransactionEventHandler(string id);
    public static event StoreGoldStartingTransactionEventHandler OnStoreGoldStartingTransaction;
    public static void RaiseOnStoreGoldStartingTransaction(string id)
    {
        if (OnStoreGoldStartingTransaction != null)
        {
            OnStoreGoldStartingTransaction(id);
        }
    }

    /// <summary>
    /// The cancelled counterpart of the gold purchase. It carries no success flag or message,
    /// unlike the completion event.
    /// </summary>
    public delegate void StoreGoldTransactionCancelledEventHandler(string id, string title, string price, string currency);
    public static event StoreGoldTransactionCancelledEventHandler OnStoreGoldTransactionCancelled;
    public static void RaiseOnStoreGoldTransactionCancelled(string id, string title, string price, string currency)
    {
        if (OnStoreGoldTransactionCancelled != null)
        {
            OnStoreGoldTransactionCancelled(id, title, price, currency);
        }
    }
    
    /// <summary>
    /// Parameterless. It is separate from OnLeftStoreWithoutBuyingVirtualItems.
    /// </summary>
    public delegate void LeftStoreWithoutBuyingIAPEventHandler();
    public static event LeftStoreWithoutBuyingIAPEventHandler OnLeftStoreWithoutBuyingIAP;
    public static void RaiseOnLeftStoreWithoutBuyingIAP()
    {
        if (OnLeftStoreWithoutBuyingIAP != null)
        {
            OnLeftStoreWithoutBuyingIAP();
        }
    }

    /// <summary>
    /// The source string is passed through unchanged.
    /// </summary>
    public delegate void OpenedStoreEventHandler(string source);
    public static event OpenedStoreEventHandler OnOpenedStore;
    public static void RaiseOnOpenedStore(string source)
    {
        if (OnOpenedStore != null)
        {
            OnOpenedStore(source);
        }
    }
    
    /// <summary>
    /// tab and previousTab are both strings, and the two are not adjacent to each other.
    /// availableItems is an int and the duration a float, so only a swap of the two strings would
    /// compile.
    /// </summary>
    public delegate void StoreTabOpenedEventHandler(string tab, int availableItems, string previousTab, float durationInPreviousTab);
	public static event StoreTabOpenedEventHandler OnStoreTabOpened;
	public static void RaiseOnStoreTabOpened(string tab, int availableItems, string previousTab, float durationInPreviousTab)
    {
        if (OnStoreTabOpened != null)
        {
            OnStoreTabOpened(tab, availableItems, previousTab, durationInPreviousTab);
        }
    }
	
	/// <summary>
	/// Forwards the source string on its own list, separate from OnOpenedStore.
	/// </summary>
	public delegate void StoreRealMoneyTabOpenedEventHandler(string source);
	public static event StoreRealMoneyTabOpenedEventHandler OnStoreRealMoneyTabOpened;
	public static void RaiseOnStoreRealMoneyTabOpened(string source)
	{
		if (OnStoreRealMoneyTabOpened != null)
		{
			OnStoreRealMoneyTabOpened(source);
		}
	}

    /// <summary>
    /// No arguments. It is independent of the IAP variant above.
    /// </summary>
    public delegate void LeftStoreWithoutBuyingVirtualItemsEventHandler();
    public static event LeftStoreWithoutBuyingVirtualItemsEventHandler OnLeftStoreWithoutBuyingVirtualItems;
    public static void RaiseOnLeftStoreWithoutBuyingVirtualItems()
    {
        if (OnLeftStoreWithoutBuyingVirtualItems != null)
        {
            OnLeftStoreWithoutBuyingVirtualItems();
        }
    }

    /// <summary>
    /// goldSpent comes before crystalsSpent. Both are ints, so reversing them compiles silently.
    /// </summary>
    public delegate void LeftStoreAndBoughtItemsEventHandler(int goldSpent, int crystalsSpent);
    public static event LeftStoreAndBoughtItemsEventHandler OnLeftStoreAndBoughtItems;
    public static void RaiseOnLeftStoreAndBoughtItems(int goldSpent, int crystalsSpent)
    {
        if (OnLeftStoreAndBoughtItems != null)
        {
            OnLeftStoreAndBoughtItems(goldSpent, crystalsSpent);
        }
    }

	/// <summary>
	/// Parameterless. It is not linked to OnFillLightning or OnLightningBarFull.
	/// </summary>
	public delegate void LightningFilledEventHandler();
	public static event LightningFilledEventHandler OnLightningFilled;
	public static void RaiseOnLightningFilled()
	{
		if (OnLightningFilled != null)
		{
			OnLightningFilled();
		}
	}

	/// <summary>
	/// No payload. It is separate from OnTutorialRefillMana and OnDebugRefillMana.
	/// </summary>
	public delegate void ManaFilledEventHandler();
	public static event ManaFilledEventHandler OnManaFilled;
	public static void RaiseOnManaFilled()
	{
		if (OnManaFilled != null)
		{
			OnManaFilled();
		}
	}


    #endregion

    #region social events
	
	/// <summary>
	/// Parameterless trigger.
	/// </summary>
	public delegate void FacebookShareEventHandler();
	public static event FacebookShareEventHandler OnFacebookShare;
	public static void RaiseOnFacebookShare()
	{
		if (OnFacebookShare != null)
		{
			OnFacebookShare();
		}
	}
	
	/// <summary>
	/// Has the same shape as the Facebook event, on its own list.
	/// </summary>
	public delegate void TwitterShareEventHandler();
	public static event TwitterShareEventHandler OnTwitterShare;
	public static void RaiseOnTwitterShare()
	{
		if (OnTwitterShare != null)
		{
			OnTwitterShare();
		}
	}
	
	#endregion

    #region VGP events

	/// <summary>
	/// gold comes before crystals. Both are ints, so a swapped call compiles and credits the wrong
	/// currency in every handler.
	/// </summary>
	public delegate void FreeItemReceivedEventHandler(string source, int gold, int crystals);
	public static event FreeItemReceivedEventHandler OnFreeItemReceived;
	public static void RaiseOnFreeItemReceived(string source, int gold, int crystals)
	{
		if (OnFreeItemReceived != null)
		{
			OnFreeItemReceived(source, gold, crystals);
		}
	}
	
    #endregion

    #region analytics events

    /// <summary>
    /// Eleven positional values, nine of them int. The ballista levels come in the order arrow
    /// speed, arrow, reload, clip, so a call that lists them in another order compiles and
    /// misattributes each level.
    /// </summary>
    public delegate void AnalyticsBattleEndEventHandler(int dayReached, int coinsEarned, int crystalsEarned, int wallRepairs, int lightningBought, GROUND_POWER_TYPE selectedGroundPower, int wallLevel, int ballistaLevelArrowSpeed, int ballistaLevelArrow, int ballistaLevelReload, int ballistaLevelClip);
    public static event AnalyticsBattleEndEventHandler OnAnalyticsBattleEnd;
    public static void RaiseOnAnalyticsBattleEnd(int dayReached, int coinsEarned, int crystalsEarned, int wallRepairs, int lightningBought, GROUND_POWER_TYPE selectedGroundPower, int wallLevel, int ballistaLevelArrowSpeed, int ballistaLevelArrow, int ballistaLevelReload, int ballistaLevelClip)
    {
        if (OnAnalyticsBattleEnd != null)
        {
            // Every argument is forwarded in declaration order. Handlers depend entirely on the
            // caller getting that order right.
            OnAnalyticsBattleEnd(dayReached, coinsEarned, crystalsEarned, wallRepairs, lightningBought, selectedGroundPower, wallLevel, ballistaLevelArrowSpeed, ballistaLevelArrow, ballistaLevelReload, ballistaLevelClip);
        }
    }

    /// <summary>
    /// Both agreeing and declining go through this one list, so handlers must read the flag.
    /// </summary>
    public delegate void ReviewUsEventHandler(bool agree);
    public static event ReviewUsEventHandler OnReviewUs;
    public static void RaiseOnReviewUs(bool agree)
    {
        if (OnReviewUs != null)
        {
            OnReviewUs(agree);
        }
    }

    #endregion

    #region local debug events

	/// <summary>
	/// The debug events follow the same raise pattern. Each carries only what its signature
	/// declares.
	/// </summary>
	public delegate void DebugLogEventHandler(string s);
	public static event DebugLogEventHandler OnDebugLog;
	public static void RaiseOnDebugLog(string s)
	{
		if (OnDebugLog != null)
		{
			OnDebugLog(s);
		}
	}

    /// <summary>
    /// The string is forwarded unchanged, on a list separate from OnDebugLog.
    /// </summary>
    public delegate void DebugSpawnerLogEventHandler(string s);
    public static event DebugSpawnerLogEventHandler OnDebugSpawnerLog;
    public static void RaiseOnDebugSpawnerLog(string s)
    {
        if (OnDebugSpawnerLog != null)
        {
            OnDebugSpawnerLog(s);
        }
    }

	/// <summary>
	/// Separate from OnDebugSpawnerLog. Subscribing to one does not receive the other.
	/// </summary>
	public delegate void DebugSpawnerStateLogEventHandler(string s);
	public static event DebugSpawnerStateLogEventHandler OnDebugSpawnerStateLog;
	public static void RaiseOnDebugSpawnerStateLog(string s)
	{
		if (OnDebugSpawnerStateLog != null)
		{
			OnDebugSpawnerStateLog(s);
		}
	}

    /// <summary>
    /// Parameterless. It is not called automatically by the state log raiser.
    /// </summary>
    public delegate void DebugSpawnerStateLogClearEventHandler();
    public static event DebugSpawnerStateLogClearEventHandler OnDebugSpawnerStateLogClear;
    public static void RaiseOnDebugSpawnerStateLogClear()
    {
        if (OnDebugSpawnerStateLogClear != null)
        {
            OnDebugSpawnerStateLogClear();
        }
    }

	/// <summary>
	/// No arguments.
	/// </summary>
	public delegate void DebugGodModeEventHandler();
	public static event DebugGodModeEventHandler OnDebugGodMode;
	public static void RaiseOnDebugGodMode()
	{
		if (OnDebugGodMode != null)
		{
			OnDebugGodMode();
		}
	}

	/// <summary>
	/// One list carries both grid states, so handlers must read the flag.
	/// </summary>
	public delegate void DebugToggleGridEventHandler(bool state);
	public static event DebugToggleGridEventHandler OnDebugToggleGrid;
	public static void RaiseOnDebugToggleGrid(bool state)
	{
		if (OnDebugToggleGrid != null)
		{
			OnDebugToggleGrid(state);
		}
	}

	/// <summary>
	/// Same bool signature as the grid toggle, on its own list.
	/// </summary>
	public delegate void DebugToggleSpawnEventHandler(bool state);
	public static event DebugToggleSpawnEventHandler OnDebugToggleSpawn;
	public static void RaiseOnDebugToggleSpawn(bool state)
	{
		if (OnDebugToggleSpawn != null)
		{
			OnDebugToggleSpawn(state);
		}
	}

	/// <summary>
	/// Forwards the wave id string unchanged.
	/// </summary>
	public delegate void DebugSpawnWaveEventHandler(string id);
	public static event DebugSpawnWaveEventHandler OnDebugSpawnWave;
	public static void RaiseOnDebugSpawnWave(string id)
	{
		if (OnDebugSpawnWave != null)
		{
			OnDebugSpawnWave(id);
		}
	}

	/// <summary>
	/// Sends the difficulty as an int. OnDifficultyChange carries no value and is a separate list.
	/// </summary>
	public delegate void DebugDifficultyChangeEventHandler(int difficulty);
	public static event DebugDifficultyChangeEventHandler OnDebugDifficultyChange;
	public static void RaiseOnDebugDifficultyChange(int difficulty)
	{
		if (OnDebugDifficultyChange != null)
		{
			OnDebugDifficultyChange(difficulty);
		}
	}

	/// <summary>
	/// Parameterless and independent of the tutorial refill event.
	/// </summary>
	public delegate void DebugRefillManaEventHandler();
	public static event DebugRefillManaEventHandler OnDebugRefillMana;
	public static void RaiseOnDebugRefillMana()
	{
		if (OnDebugRefillMana != null)
		{
			OnDebugRefillMana();
		}
	}

	/// <summary>
	/// Shares the PLAYER_BALLISTA_PARTS signature with OnPlayerUpgradeBallista but is a separate
	/// list.
	/// </summary>
	public delegate void DebugUpgradeBallistaEventHandlerEventHandler(PLAYER_BALLISTA_PARTS part);
	public static event DebugUpgradeBallistaEventHandlerEventHandler OnDebugUpgradeBallistaEventHandler;
	public static void RaiseOnDebugUpgradeBallistaEventHandler(PLAYER_BALLISTA_PARTS part)
	{
		if (OnDebugUpgradeBallistaEventHandler != null)
		{
			OnDebugUpgradeBallistaEventHandler(part);
		}
	}

	/// <summary>
	/// No arguments, and separate from OnPlayerUpgradeWall.
	/// </summary>
	public delegate void DebugUpgradeWallEventHandler();
	public static event DebugUpgradeWallEventHandler OnDebugUpgradeWall;
	public static void RaiseOnDebugUpgradeWall()
	{
		if (OnDebugUpgradeWall != null)
		{
			OnDebugUpgradeWall();
		}
	}

	/// <summary>
	/// Parameterless trigger.
	/// </summary>
	public delegate void DebugZooLevelEventHandler();
	public static event DebugZooLevelEventHandler OnDebugZooLevel;
	public static void RaiseOnDebugZooLevel()
	{
		if (OnDebugZooLevel != null)
		{
			OnDebugZooLevel();
		}
	}

	/// <summary>
	/// No payload. It is independent of OnManaUnlimited.
	/// </summary>
	public delegate void DebugUnlimitedManaEventHandler();
	public static event DebugUnlimitedManaEventHandler OnDebugUnlimitedMana;
	public static void RaiseOnDebugUnlimitedMana()
	{
		if (OnDebugUnlimitedMana != null)
		{
			OnDebugUnlimitedMana();
		}
	}

	// Ground Weapon
	public delegate void DebugChangeGroundWeaponEventHandler(GROUND_POWER_TYPE current);
	/// <summary>
	/// Debug counterpart of the ground weapon change request. It has the same signature, but
	/// raising it does not reach OnPlayerChangeGroundWeapon subscribers.
	/// </summary>
	public static event DebugChangeGroundWeaponEventHandler OnDebugChangeGroundWeapon;
	public static void RaiseOnDebugChangeGroundWeapon(GROUND_POWER_TYPE current)
	{
		if (OnDebugChangeGroundWeapon != null)
		{
			OnDebugChangeGroundWeapon(current);
		}
	}
	
	/// <summary>
	/// Separate from OnPlayerChangeGroundWeaponSuccess. It fires only when its own raiser is
	/// called.
	/// </summary>
	public delegate void DebugChangeGroundWeaponSuccessEventHandler(GROUND_POWER_TYPE current);
	public static event DebugChangeGroundWeaponSuccessEventHandler OnDebugChangeGroundWeaponSuccess;
	public static void RaiseOnDebugChangeGroundWeaponSuccess(GROUND_POWER_TYPE current)
	{
		if (OnDebugChangeGroundWeaponSuccess != null)
		{
			OnDebugChangeGroundWeaponSuccess(current);
		}
	}

    /// <summary>
    /// The GameObject reference is passed on as given. A null or destroyed object is not filtered
    /// here.
    /// </summary>
    public delegate void SendGameObjectHandler(GameObject m_GameObject);
    public static event SendGameObjectHandler OnSendGameObject;
    public static void RaiseOnSendGameObject(GameObject m_GameObject)
    {
        if(OnSendGameObject != null)
        {
            OnSendGameObject(m_GameObject);
        }
    }

    /// <summary>
    /// The string comes first, then the int. Both are forwarded unchanged.
    /// </summary>
    public delegate void SendTiLiHandler(string m_String, int m_Int);
    public static event SendTiLiHandler OnSendTiLi;
    public static void RaiseOnSendTiLi(string m_String, int m_Int)
    {
        if (OnSendTiLi != null)
        {
            OnSendTiLi(m_String, m_Int);
        }
    }

	/// <summary>
	/// Parameterless.
	/// </summary>
	public delegate void DebugSendUserReportEventHandler();
	public static event DebugSendUserReportEventHandler OnDebugSendUserReport;
	public static void RaiseOnDebugSendUserReport()
	{
		if (OnDebugSendUserReport != null)
		{
			OnDebugSendUserReport();
		}
	}

	/// <summary>
	/// No arguments. Whatever ending happens is up to the subscribers.
	/// </summary>
	public delegate void DebugForceEndDayEventHandler();
	public static event DebugForceEndDayEventHandler OnDebugForceEndDay;
	public static void RaiseOnDebugForceEndDay()
	{
		if (OnDebugForceEndDay != null)
		{
			OnDebugForceEndDay();
		}
	}

    #endregion

    /// <summary>
    /// A one-shot event: unlike the events above, its raiser clears the list after firing.
    /// </summary>
    public delegate void GoumaiShijianEventHandler();
    public static event GoumaiShijianEventHandler OnGoumaishijian;
    /// <summary>
    /// Subscribers run at most once per subscription. A listener that wants the next firing has to
    /// subscribe again after this call.
    /// </summary>
    public static void Goumaishijian()
    {
        if (OnGoumaishijian != null)
        {
            // The invocation list is the one that existed when the call began. A handler that
            // subscribes during this call is added to the field and then removed by the next line,
            // so it will not run next time.
            OnGoumaishijian();
            // Clearing the field removes every subscriber at once. If any handler throws, this
            // line is skipped and all subscribers stay attached for the next call.
            OnGoumaishijian = null;
        }
    }


    /// <summary>
    /// The second one-shot event, with the same clear-after-fire rule as the one above.
    /// </summary>
    public delegate void LoadingFinishedEventHandler();
    public static event LoadingFinishedEventHandler OnLoadingFinished;
    /// <summary>
    /// The name lacks the Raise prefix used elsewhere, but this method is still the only way to
    /// fire the event. With no subscribers it does nothing and clears nothing.
    /// </summary>
    public static void LoadingFinished()
    {
        if (OnLoadingFinished != null)
        {
            // Each handler attached before the call runs once, in subscription order. Handlers
            // added while this runs are dropped by the reset below.
            OnLoadingFinished();

            // Setting the field to null detaches every listener. An exception from a handler skips
            // this line and leaves the list intact.
            OnLoadingFinished = null;
        }
    }


}
