/*
 * Builds game levels from a line-based script and runs them tick by tick. A script comes either
 * from a named entry in levelData or from a file. A line without ';' starts a new Level and makes
 * it CurrentLevel. Other lines create one Blob3D item from their first field and set properties
 * from the remaining name=value fields. Each Update activates the items whose Tick equals
 * LevelTick, advances the clock unless a tutorial event is pending, updates active items and drops
 * finished ones. Destroyed enemies are counted until a warp gate appears, and destroying the gate
 * raises LevelComplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;
using XNASkeleton.LevelParts;

namespace velbevel
{
    public class GameLevels
    {
        public GameEngine ge;
        public ParticleEngine1 particles;
        public GraphicsDevice Device;
        public Camera Camera;
        public ContentManager Content;
        private ModelCache modelCache = null;
        private SpriteFont font, fontBold;

        public Blob3D cursor;
        private Texture2D cursorFlash;

        /// <summary>
        /// The navigation fields make up/down menu movement edge-triggered: the direction is
        /// latched when the input goes down, and focus only moves after that same input is fully
        /// released.
        /// </summary>
        private Keys navKeyDown = Keys.Space;
        private bool navigationKeyDown = false;
        private int navigationKeyDir = 0;

        /// <summary>
        /// The four events below are raised from the tick, parse and destruction paths further
        /// down, and each is checked for null before it is invoked.
        /// </summary>
        public event IntDelegate OnSetMassLimit;
        public event LevelPartDelegate LevelPart;
        public event LevelPartDelegate LevelPartDestroyed;
        public event IntDelegate LevelComplete;

        /// <summary>
        /// Supplies the named script strings that LoadLevelFromString looks up.
        /// </summary>
        private LevelData levelData = new LevelData();
        /// <summary>
        /// Holds each accepted script line once, in order, so ResetCurrentLevel can rebuild items
        /// from them.
        /// </summary>
        private List<string> level = new List<string>();
        public int NumBaddies = 0;
        public int BaddiesDestroyed = 0;
        public Level CurrentLevel = null;
        public int LevelTick = 0;
        /// <summary>
        /// Start index for the activation scan in Update; the loads reset it to 0 and nothing here
        /// changes it otherwise.
        /// </summary>
        private int currentLevelIndex = 0;
        public List<Level> Levels = new List<Level>();
        /// <summary>
        /// While true, LevelTick is frozen until Event receives text equal to tutorialEventText.
        /// </summary>
        private bool waitTutorialEvent = false;
        private string tutorialEventText=null;
        /// <summary>
        /// How many times the next content line is built; a "repeat N" line sets it and it drops
        /// back to 1 after one line.
        /// </summary>
        private int repeatLine = 1;

        /// <summary>
        /// Parsing a humanoid line adds one here, but UpdateLevelParts recounts it each tick as the
        /// number of active Humanoid items.
        /// </summary>
        public int NumLifeBoats = 0;
        
        public GameLevels(GraphicsDevice device, Camera camera, ContentManager content, ModelCache modelCache, SpriteFont font, SpriteFont fontBold, Texture2D cursorFlash, Blob3D cursor)
        {
            this.Device = device;
            this.Camera = camera;
            this.Content = content;
            this.modelCache = modelCache;
            this.font=font;
            this.fontBold = fontBold;
            this.cursorFlash = cursorFlash;
            this.cursor = cursor;

        }

        /// <summary>
        /// Requires CurrentLevel to be set. It tests every active item and returns true if any of
        /// them overlaps the rectangle. After each hit, the ashield value from that call is added
        /// to the caller's shield.
        /// </summary>
        public bool CollideLevelParts(Vector3 aPos, float aWidth, float aHeight, ref int shield)
        {
            bool ret = false;
            int ashield=0;
            foreach ( Blob3D item in CurrentLevel.LevelItems)
            {
                if ( item.Active )
                    if ( item.CollideRectF(aPos,aWidth,aHeight,ref ashield) )
                    {
                        shield+=ashield;
                        ret = true;
                    }
            }
            return ret;
        }

        /// <summary>
        /// Draws only the active items, and draws nothing when no level has been loaded.
        /// </summary>
        public void Draw(Matrix projection, Matrix view)
        {
            if (CurrentLevel != null)
                foreach (Blob3D item in CurrentLevel.LevelItems)
                    if ( item.Active)
                        item.Draw();
        }

        /// <summary>
        /// Rewinds the level clock to 0 and then runs tick single updates. For example, Update(100)
        /// replays the level from its start up to LevelTick 100, or to less if a tutorial event
        /// stops the clock on the way.
        /// </summary>
        public void Update(int tick)
        {
            LevelTick = 0;
            for ( int i = 0; i < tick; i++)
                Update();
        }

        public void Update()
        {
            if (CurrentLevel != null)
            {
                HandleNavigation();
                // The scan relies on items being listed in ascending Tick order. It stops at the
                // first item whose Tick is later than the clock, so items after it are not looked
                // at on this update.
                for (int i = currentLevelIndex; i < CurrentLevel.LevelItems.Count; i++)
                {
                    ProcessLevelTickActivation(i);
                    if (CurrentLevel.LevelItems[i].Tick > LevelTick)
                        break;
                }

                if (!waitTutorialEvent)
                    LevelTick++;

                UpdateLevelParts();
            }
            
        }

        /// <summary>
        /// Activates item i only when its Tick equals the current clock. A SetMassLimit item also
        /// raises OnSetMassLimit with its Value. Every activated item raises LevelPart.
        /// </summary>
        private void ProcessLevelTickActivation(int i)
        {
            if ( CurrentLevel.LevelItems[i].Tick == LevelTick )
            {
                CurrentLevel.LevelItems[i].Active = true;
                if ( CurrentLevel.LevelItems[i] is SetMassLimit)
                {
                    if ( OnSetMassLimit != null)
                    {
                        OnSetMassLimit(CurrentLevel.LevelItems[i], (CurrentLevel.LevelItems[i] as SetMassLimit).Value);
                    }
                }
                else
                  if (CurrentLevel.LevelItems[i] is TutorialEvent)
                  {
                      tutorialEventText = (CurrentLevel.LevelItems[i] as TutorialEvent).Text;
                      waitTutorialEvent = true;
                      // The clock stays frozen while the tutorial waits. Moving this item's Tick
                      // one step behind stops it from matching again on every update, and also
                      // keeps it from ending the scan.
                      CurrentLevel.LevelItems[i].Tick = LevelTick-1;
                  }
                if (LevelPart != null)
                    LevelPart(CurrentLevel.LevelItems[i]);
            }
        }

        /// <summary>
        /// Latches Up as direction -1 or Down as +1 from the keyboard, the D-pad or the left stick.
        /// Focus moves only once the latched key and D-pad direction are released and the stick's Y
        /// is exactly 0.
        /// </summary>
        private void HandleNavigation()
        {
            KeyboardState ks = Keyboard.GetState();

            if (navigationKeyDown)
            {
                if ((ks.IsKeyUp(Keys.Down) && navKeyDown == Keys.Down && GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Released && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y == 0) ||
                    (ks.IsKeyUp(Keys.Up) && navKeyDown == Keys.Up && GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Released && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y == 0))
                {
                    navigationKeyDown = false;

                    DrawText focusedItem = null;

                    int maxFocus = -1;
                    // Searches the DrawText items of ge.CurrentLevel for the highest Focus number
                    // and for the item whose HasFocus is 1. If several have it, the last one wins.
                    foreach (Blob3D item in ge.CurrentLevel.LevelItems)
                    {
                        DrawText itm = item as DrawText;
                        if (itm != null)
                        {
                            if (itm.Focus > maxFocus)
                                maxFocus = itm.Focus;
                            if (itm.HasFocus == 1)
                                focusedItem = itm;
                        }
                    }

                    if (focusedItem != null)
                    {
                        int newFocus = -1;
                        // Focus wraps around at both ends. With numbers 0..2, Down from 2 goes to
                        // 0 and Up from 0 goes to 2.
                        if (navigationKeyDir == 1)
                        {
                            if ( focusedItem.Focus < maxFocus )
                                newFocus = focusedItem.Focus + 1;
                            else
                                newFocus = 0;
                        }
                        else
                        {
                            if ( focusedItem.Focus == 0)
                                newFocus = maxFocus;
                            else
                                newFocus = focusedItem.Focus - 1;
                        }
                        // Focus moves to the first DrawText carrying the new number. If no item
                        // has that number, focus stays where it was.
                        foreach (Blob3D item in ge.CurrentLevel.LevelItems)
                        {
                            DrawText itm = item as DrawText;
                            if (itm != null)
                            {
                                if (itm.Focus == newFocus)
                                {
                                    focusedItem.HasFocus = 0;
                                    itm.HasFocus = 1;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (ks.IsKeyDown(Keys.Up) || GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed  ||
                    GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y>0)
                {
                    navigationKeyDir = -1;
                    navKeyDown = Keys.Up;
                    navigationKeyDown = true;
                }
                else
                    if (ks.IsKeyDown(Keys.Down) || GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed ||
                        GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y<0)
                    {
                        navigationKeyDir = 1;
                        navKeyDown = Keys.Down;
                        navigationKeyDown = true;
                    }
            }
        }

        /// <summary>
        /// Walks the list by index, reading Count on every pass, so items appended during the pass
        /// are also visited. Active items are counted, when Humanoid, and updated. Inactive items
        /// flagged OkToRemove are removed without advancing the index, so the next item moves into
        /// that slot. Other inactive items are updated only while TicksBeforeRebirth is positive.
        /// </summary>
        public void UpdateLevelParts()
        {
            NumLifeBoats = 0;
            int ix = 0;
            while(ix<CurrentLevel.LevelItems.Count)
            {
                Blob3D levelPart = CurrentLevel.LevelItems[ix];
                if ( levelPart.Active  )
                {
                    if (levelPart is Humanoid)
                        NumLifeBoats++;
                    levelPart.Update();
                    ix++;
                }
                else
                {
                    if (levelPart.OkToRemove)
                    {
                        CurrentLevel.LevelItems.RemoveAt(ix);
                    }
                    else
                    {
                        if (levelPart.TicksBeforeRebirth > 0)
                            levelPart.Update();
                        ix++;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the levels and all counters before parsing. levelName must be a key of
        /// levelData.Level, and the script is split into lines on CRLF.
        /// </summary>
        public void LoadLevelFromString(string levelName, StringDelegate click)
        {
            Levels.Clear();
            LevelTick = 0;
            currentLevelIndex = 0;
            NumBaddies = 0;
            BaddiesDestroyed = 0;
            waitTutorialEvent = false;

            NumLifeBoats = 0;
            level.Clear();

            string levelStr = null;
            levelData.Level.TryGetValue(levelName, out levelStr);

            var arr = System.Text.RegularExpressions.Regex.Split(levelStr, "\r\n");
            foreach ( string line in arr )
                ProcessLevelLine(click, line);
        }
        /// <summary>
        /// Same reset and parse as LoadLevelFromString, but the lines are read from a file. The
        /// reader is closed in finally, even if a line fails to parse.
        /// </summary>
        public void LoadLevelFromFile(string FileName, StringDelegate click)
        {
            StreamReader sr = new StreamReader(FileName);
            Levels.Clear();
            LevelTick = 0;
            currentLevelIndex = 0;
            NumBaddies = 0;
            BaddiesDestroyed = 0;
            waitTutorialEvent = false;
            level.Clear();
            string line;
            try
            {
                while ((line = sr.ReadLine()) != null || !sr.EndOfStream)
                {
                    ProcessLevelLine(click, line);
                }
            }
            finally
            {
                sr.Close();
            }
        }

        /// <summary>
        /// A line starting with "repeat" sets the count for the next line, and Int32.Parse throws
        /// if the count is not a number. Empty lines and lines starting with "//" are skipped. Any
        /// other line is stored once in level and then built repeatLine times.
        /// </summary>
        private void ProcessLevelLine(StringDelegate click, string line)
        {
            if ( line.IndexOf("repeat",0)==0)
            {
                var ra = line.Split(' ');
                if (ra.Length >= 2)
                    repeatLine = Int32.Parse(ra[1]);
            }
            else
                if (line.Length > 0 && line.IndexOf("//", 0) != 0)
                {
                    level.Add(line);
                    for (int i = 0; i < repeatLine; i++)
                    {
                        // Each repetition parses the line again, so ranges resolve separately.
                        // After "repeat 3", the line "lander;pos=-10..10,0,0" gives three landers,
                        // each with its own random X.
                        object levelItem = ProcessLine(line);
                        if (levelItem is Level)
                        {
                            Levels.Add(levelItem as Level);
                            CurrentLevel = levelItem as Level;
                        }
                        else
                            if (levelItem is Blob3D)
                            {
                                (levelItem as Blob3D).Click = click;
                                // An item line that comes before any Level line throws, because
                                // there is no level to hold it. Lines whose type is unknown parse
                                // to null and are dropped quietly.
                                if (CurrentLevel != null)
                                {
                                    CurrentLevel.LevelItems.Add(levelItem as Blob3D);
                                }
                                else
                                    throw new Exception("No Level for LevelPart");
                            }
                    }
                    repeatLine = 1;
                }
        }
        /// <summary>
        /// Clears the current level's items and re-parses every stored line. Level lines add fresh
        /// Level objects to Levels and switch CurrentLevel, the same as in the first load.
        /// </summary>
        public void ResetCurrentLevel()
        {
            CurrentLevel.LevelItems.Clear();
            foreach (var line in level)
            {
                object levelItem = ProcessLine(line);
                if (levelItem is Level)
                {
                    Levels.Add(levelItem as Level);
                    CurrentLevel = levelItem as Level;
                }
                else
                    if (levelItem is Blob3D)
                    {
                        if (CurrentLevel != null)
                        {
                            CurrentLevel.LevelItems.Add(levelItem as Blob3D);
                        }
                        else
                            throw new Exception("No Level for LevelPart");
                    }
            }
        }
        /// <summary>
        /// "intro" gives a Level named intro. "lander;pos=0,1,0;tick=50" builds a Lander from the
        /// first field, then sets pos and tick from the fields after it.
        /// </summary>
        protected object ProcessLine(string line)
        {
            object returnObject = null;
            var lineArr = line.Split(';');
            if (lineArr.Length == 1)
            {
                returnObject = new Level() { Name = line };
            }
            else
            {
                object levelItem = null;
                for (int i = 0; i < lineArr.Length; i++)
                {
                    if (i == 0)
                        levelItem = GetLevelItem(lineArr[i]);
                    else
                        SetParameter(ref levelItem, lineArr[i]);
                }
                returnObject = levelItem;
            }
            return returnObject;
        }
        /// <summary>
        /// The name is compared in lower case and the value is trimmed. Each case casts the item
        /// with as to the type it needs, so a parameter given to an item of another type ends with
        /// an exception on a null reference. Convert.ToInt32 throws on values that are not numbers,
        /// except under duration and fixed, which catch it.
        /// </summary>
        protected void SetParameter(ref object levelItem, string param)
        {
            string paramName = GetName(param).ToLower();
            string paramValue = GetValue(param);

            switch (paramName)
            {
                // Sets a GameLevels counter instead of an item property. It therefore works even
                // on a line whose type is unknown and whose item is null.
                case "numbaddies":
                    NumBaddies = Convert.ToInt32(paramValue);
                    return;
                case "value":
                    (levelItem as SetMassLimit).Value = Convert.ToInt32(paramValue);
                    return;
                case "pos":
                    (levelItem as Blob3D).Position = GetVector3FromString(paramValue);
                    return;
                case "dest":
                    (levelItem as Blob3D).AddWaypoint(GetVector3FromString(paramValue));
                    return;
                case "tick":
                    (levelItem as Blob3D).Tick = Convert.ToInt32(paramValue);
                    return;
                case "name":
                    (levelItem as Blob3D).Name = paramValue;
                    return;
                case "action":
                    (levelItem as CommandAction).Action = paramValue;
                    return;
                case "vel":
                    (levelItem as Blob3D).Velocity = GetFloatFromString(paramValue);
                    return;
                case "mode":
                    (levelItem as Blob3D).Mode = paramValue;
                    return;
                case "text":
                    (levelItem as Blob3D).Text = paramValue;
                    return;
                case "flashrate":
                    (levelItem as DrawText).FlashRate = Convert.ToInt32(paramValue);
                    return;
                // A value that is not a number turns the text into an event-bound text: Duration
                // -1, with EventText holding the value, which Event later matches to deactivate
                // it.
                case "duration":
                    try
                    {
                        (levelItem as DrawText).Duration = Convert.ToInt32(paramValue);
                    }
                    catch(Exception)
                    {
                        (levelItem as DrawText).Duration = -1;
                        (levelItem as DrawText).EventText = paramValue;
                    }
                    return;
                case "fixed":
                    try
                    {
                        (levelItem as DrawText).Fixed = Convert.ToInt32(paramValue);
                    }
                    catch(Exception)
                    {
                        (levelItem as DrawText).Fixed = 0;
                    }
                    return;
                // The item numbered 0 starts out holding focus for the menu navigation.
                case "focus":
                    (levelItem as DrawText).Focus = Convert.ToInt32(paramValue);
                    if ((levelItem as DrawText).Focus == 0)
                        (levelItem as DrawText).HasFocus = 1;
                    return;
                case "delayed":
                    (levelItem as DrawText).Delayed = Convert.ToInt32(paramValue);
                    return;
                // Any value except exactly "0" turns the cursor on.
                case "drawcursor":
                    (levelItem as DrawText).DrawCursor = paramValue != "0";
                    return;
                case "flashduration":
                    (levelItem as DrawText).FlashDuration = Convert.ToInt32(paramValue);
                    return;
                case "colour":
                    (levelItem as DrawText).Colour = GetVector3FromString(paramValue);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// The type name is taken through GetValue, so "lander" and "type=lander" both work.
        /// WarpGate, Lander, Baiter, Bomber and Pod are wired to the destruction handler.
        /// antielement1 and unknown names return null.
        /// </summary>
        protected object GetLevelItem(string line)
        {
            string name = GetValue(line);

            object returnObject = null;

            switch (name.ToLower())
            {
                case "setmasslimit":
                    returnObject = new SetMassLimit();
                    break;
                case "spaceguard":
                    returnObject = new SpaceGuard(ge);
                    break;
                case "inputchar":
                    returnObject = new InputChar(ge);
                    break;
                case "humanoid":
                    {
                        // Counted at parse time. UpdateLevelParts overwrites this with a live
                        // count.
                        NumLifeBoats++;
                        returnObject = new Humanoid(ge);
                        break;
                    }
                case "warpgate":
                    returnObject = new WarpGate(ge);
                    (returnObject as Blob3D).Destroyed += new LevelPartDelegate(GameLevels_OnLevelPartDestroyed);
                    break;
                case "lander":
                    returnObject = new Lander(ge);
                    (returnObject as Blob3D).Destroyed += new LevelPartDelegate(GameLevels_OnLevelPartDestroyed);
                    break;
                case "baiter":
                    returnObject = new Baiter(ge);
                    (returnObject as Blob3D).Destroyed += new LevelPartDelegate(GameLevels_OnLevelPartDestroyed);
                    break;
                case "bomber":
                    returnObject = new Bomber(ge);
                    (returnObject as Blob3D).Destroyed += new LevelPartDelegate(GameLevels_OnLevelPartDestroyed);
                    break;
                case "pod":
                    returnObject = new Pod(ge);
                    (returnObject as Blob3D).Destroyed += new LevelPartDelegate(GameLevels_OnLevelPartDestroyed);
                    break;
                case "spacecube":
                    returnObject = new SpaceCube(ge);
                    break;
                case "antielement1":
                    break;
                case "cmd":
                    // Captures whichever level is current at parse time.
                    returnObject = new CommandAction();
                    (returnObject as CommandAction).Level = CurrentLevel;
                    break;
                case "drawtext":
                    returnObject = new DrawText(ge);
                    break;
                case "drawtextlevelpick":
                    returnObject = new DrawTextLevelPick(ge);
                    break;
                case "tutorialevent":
                    returnObject = new TutorialEvent();
                        break;
                default :
                    break;
            }

            return returnObject;
        }
        /// <summary>
        /// Destroying a WarpGate raises LevelComplete. Destroying any other wired item counts
        /// toward NumBaddies. LevelPartDestroyed is raised in both cases.
        /// </summary>
        void GameLevels_OnLevelPartDestroyed(Blob3D blob3d)
        {
            if (blob3d is WarpGate)
            {
                if (LevelComplete != null)
                    LevelComplete.Invoke(this, 0);
            }
            else
            {
                BaddiesDestroyed++;
                // The test is for exact equality, so the gate appears only once, when the count
                // reaches NumBaddies. With NumBaddies 0 it never appears, because the counter is
                // already 1 after the first kill.
                if (NumBaddies == BaddiesDestroyed)
                {
                    // The new gate uses this same handler, so destroying it completes the level.
                    WarpGate w = new WarpGate(ge);
                    w.Destroyed += new LevelPartDelegate(GameLevels_OnLevelPartDestroyed);
                    w.Active = true;
                    ge.CurrentLevel.LevelItems.Add(w);

                    DrawText dt = new DrawText(ge);

                    dt.Text = "W A R P    R E A D Y";
                    dt.DrawCursor = false;
                    dt.BoldTextOnMouseOver = false;
                    dt.Active = true;
                    dt.NoSpray();
                    dt.FlashRate = 10; dt.FlashDuration = 200; dt.Duration = 400;

                    dt.Position = new Vector3(-5, -4, 0);
                    ge.GameLevels.CurrentLevel.LevelItems.Add(dt);
                }
            }
            if (LevelPartDestroyed != null)
                LevelPartDestroyed(blob3d);
        }

        public void LoadContent(ContentManager Content)
        {
        }

        /// <summary>
        /// Returns the trimmed text between the first and second '=', or the whole string when
        /// there is no '='. For example, "text=a=b" gives "a".
        /// </summary>
        protected string GetValue(string line)
        {
            string[] nvArr = line.Split('=');
            if (nvArr.Length > 1)
                return nvArr[1].Trim();
            else
                return line;
        }
        protected string GetName(string line)
        {
            string[] nvArr = line.Split('=');
            if (nvArr.Length > 0)
                return nvArr[0].Trim();
            else
                return line;
        }

        /// <summary>
        /// Needs three comma-separated parts, or indexing fails. Each part may be a range, so
        /// "-5..5,0,0" gives a random X and fixed Y and Z.
        /// </summary>
        protected Vector3 GetVector3FromString(string line)
        {
            Vector3 v = Vector3.Zero;
            var vStrArr = line.Split(',');
            v.X = GetFloatFromString(vStrArr[0]);
            v.Y = GetFloatFromString(vStrArr[1]);
            v.Z = GetFloatFromString(vStrArr[2]);

            return v;
        }
        /// <summary>
        /// Parses with the invariant culture, so '.' is always the decimal point. A "lo..hi" value
        /// is drawn uniformly from lo up to hi: "2..6" with NextDouble 0.25 gives 2 + 0.25 × 4 = 3.
        /// </summary>
        protected float GetFloatFromString(string st)
        {
            float r = 0;
            if(st.Contains(".."))
            {
                var range = st.Split(new string[]{".."}, StringSplitOptions.None);
                float lower = float.Parse(range[0], System.Globalization.CultureInfo.InvariantCulture);
                float higher = float.Parse(range[1], System.Globalization.CultureInfo.InvariantCulture);
                r = lower + (float)Utils.random.inst.rand.NextDouble() * (higher - lower);
            }
            else
                r = float.Parse(st, System.Globalization.CultureInfo.InvariantCulture);
            return r;
        }

        /// <summary>
        /// Text that does not equal the pending tutorial text is ignored. On a match, the clock is
        /// released and every active DrawText whose EventText equals the text is deactivated.
        /// </summary>
        public void Event(string eventText)
        {
            if (eventText == tutorialEventText)
            {
                waitTutorialEvent = false;
                for(int i=0; i<CurrentLevel.LevelItems.Count; i++)
                {
                    if ( CurrentLevel.LevelItems[i].Active )
                    {
                        if (CurrentLevel.LevelItems[i] is DrawText)
                            if ((CurrentLevel.LevelItems[i] as DrawText).EventText == eventText)
                                CurrentLevel.LevelItems[i].Active = false;
                    }
                }
                    
            }

        }
    }
}
