/*
 * Builds and runs eight level preview scenes for the world map, with the fade between the focused
 * preview and the one before it and a panel showing the level's name and score. Initialize must
 * run first: it loads the mask shader and fills the preview array. setActivePreview sets the
 * focus, and Update then animates the focused preview each frame. The previously focused preview
 * keeps updating, but less often each time, until the transition ends. preDraw runs before Draw,
 * and Draw tints every unlocked preview through the mask effect and then draws the panel, which
 * fades on its own alpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.Worldmap;

public static class LevelPreviewHandler
{
    /// <summary>
    /// Indexed by level number 0 to 7; Draw reads up to maxUnlockedLevels inclusive, so that value
    /// must stay below 8.
    /// </summary>
    static LevelPreview[] previews;
    /// <summary>
    /// A value of -1 means no preview is focused, and Update and preDraw then skip the focused
    /// preview.
    /// </summary>
    static int animatingPreviewIndex;
    static int oldAnimatingPreview;

    /// <summary>
    /// Runs from 0 up to 1, where 1 means settled; starting at 1 means no transition runs before
    /// the first selection.
    /// </summary>
    static float previewTransitionValue=1;
    /// <summary>
    /// Update calls the old preview on the 1st frame of a transition, then 2 frames later, then 3
    /// frames later, and so on (frames 1, 3, 6, 10, 15), so it slows to a stop over the roughly
    /// 20-frame transition.
    /// </summary>
    static int previewSlowdownFrame=0;
    static int previewSlowdownTarget=1;
    static Effect maskEffect;
    static int displayLevelNumber;
    /// <summary>
    /// Panel opacity moves by displayAlphaDelta each frame and is held within 0..1.
    /// </summary>
    static float displayAlpha;
    static float displayAlphaDelta;
    public static void Initialize(GraphicsDevice graphics, SpriteBatch sb, ContentManager contentMan)
    {
        previews=new LevelPreview[8];
        maskEffect=contentMan.Load<Effect>("worldmap/Mask");
        for(int i=0; i<previews.Length; ++i)
        {
            // Each preview gets one update and one preDraw here because later only the focused,
            // the fading-out and index 3 previews receive those calls.
            LevelPreview previewCreator=new LevelPreview(graphics);
            makePreviewForIndex(i, previewCreator);
            //prepare for drawing
            previewCreator.Update(new GameTime());
            previewCreator.preDraw(sb);

            previews[i]=previewCreator;
        }
    }

    /// <summary>
    /// A negative index unfocuses all previews and fades the panel out; displayLevelNumber keeps
    /// its last value so the fading panel still shows that level.
    /// </summary>
    public static void setActivePreview(int preview)
    {
        // The previous focus becomes the fading-out preview, and the transition and slowdown
        // counters restart.
        oldAnimatingPreview=animatingPreviewIndex;
        animatingPreviewIndex=preview;
        previewTransitionValue=0;
        previewSlowdownFrame=0;
        previewSlowdownTarget=1;
        if(preview>=0)
        {
            displayLevelNumber=preview;
            displayAlphaDelta=0.05f;
            return;
        }
        displayAlphaDelta=-0.05f;
    }

    public static void Update(GameTime gameTime)
    {
        if(animatingPreviewIndex!=-1)
            previews[animatingPreviewIndex].Update(gameTime);

        // The transition step is 0.05 per frame, clamped at 1 because float accumulation need not
        // land exactly on 1.
        if(previewTransitionValue!=1)
        {
            previewTransitionValue+=0.05f;
            if(previewTransitionValue>1)
                previewTransitionValue=1;
            if(oldAnimatingPreview!=-1)
            {
                previewSlowdownFrame++;
                if(previewSlowdownFrame==previewSlowdownTarget)
                {
                    previewSlowdownFrame=0;
                    previewSlowdownTarget++;
                    previews[oldAnimatingPreview].Update(gameTime);
                }
            }
        }

        // The fade moves 0.05 per frame, so a full fade in or out takes about 20 frames; the delta
        // is zeroed at either bound.
        displayAlpha+=displayAlphaDelta;
        if(displayAlpha<0)
        {
            displayAlpha=0;
            displayAlphaDelta=0;
            // Returning here only skips the upper-bound check, which cannot apply once alpha is 0.
            return;
        }
        if(displayAlpha>1)
        {
            displayAlpha=1;
            displayAlphaDelta=0;
        }
    }

    public static void preDraw(SpriteBatch sb)
    {
        if(animatingPreviewIndex!=-1)
            previews[animatingPreviewIndex].preDraw(sb);
        if(previewTransitionValue!=1&&oldAnimatingPreview!=-1)
            previews[oldAnimatingPreview].preDraw(sb);
        // Index 3 is pre-drawn every frame whatever the focus; it is the only preview that also
        // carries a TrialBlockOverlay.
        previews[3].preDraw(sb);
    }

    public static void Draw(SpriteBatch sb,Point leftMostPoint, int maxUnlockedLevels, float lastPreviewAlpha)
    {
        //draw the previews on the screen
        Color maskColor=new Color(180, 180, 180)*0.75f;
        // When no transition is running, unfocused previews get the grey mask colour at 75% and
        // the focused one is drawn white.
        Color oldPreviewColor=maskColor;
        Color currentColor=Color.White;
        if(previewTransitionValue!=1)
        {
            // The two colours blend in opposite directions between white and grey by the
            // transition value.
            oldPreviewColor=StaticUtilities.colourInterpolation(Color.White, maskColor, previewTransitionValue);
            currentColor=StaticUtilities.colourInterpolation(maskColor, Color.White, previewTransitionValue);
        }

        // Assumes the caller's batch has begun; it is ended so the mask effect can be applied,
        // then reopened with default settings at the end.
        sb.End();
        // The Mask effect samples the mask texture from slot 1, alongside each preview's own
        // texture.
        sb.GraphicsDevice.Textures[1]=WorldSpriteHashtable.GetSprite("worldmap/previewmask");

        sb.Begin(SpriteSortMode.BackToFront, null, null, null, null, maskEffect);

        for(int i=0; i<=maxUnlockedLevels; ++i)
        {
            Color thisMaskColor=maskColor;
            if(i==animatingPreviewIndex)
            {
                thisMaskColor=currentColor;
            }
            else if(i==oldAnimatingPreview)
            {
                thisMaskColor=oldPreviewColor;
            }
            // The highest unlocked preview is further scaled by lastPreviewAlpha so it can fade in
            // by itself.
            if(i==maxUnlockedLevels)
                thisMaskColor*=lastPreviewAlpha;
            // Previews are laid out 420 px apart, so with leftMostPoint.X = 100 preview 2 sits at
            // X = 940.
            previews[i].Draw(sb, new Point(leftMostPoint.X+(i*420), leftMostPoint.Y), thisMaskColor);
        }
        sb.End();
        sb.Begin();

        drawLevelName(sb);
    }

    static void drawLevelName(SpriteBatch sb)
    {
        // Every colour here is scaled by displayAlpha, so the whole panel fades as one.
        Color textColour=new Color(180, 235, 225)*displayAlpha;
        FieldOfView.FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(330, 100, 620, 180), new Color(10, 10, 10)*displayAlpha, new Color(30, 30, 30)*displayAlpha);
        sb.DrawString(FontHandler.smallText, "Level", new Vector2(545, 115), textColour);
        // The number shown is one-based; for indexes 0 to 8 an extra 0 digit is drawn at a fixed
        // spot to its left, padding the values 1 to 9.
        DigitPainter.drawNumber(sb, new Point(705, 110), displayLevelNumber+1, textColour);
        if(displayLevelNumber<9)
            DigitPainter.drawDigit(sb, new Point(673, 110), 0, textColour);
        // During a trial, index 3 shows a locked notice in place of its name.
        if(displayLevelNumber==3&&GameFlowHandler.inTrial())
        {
            sb.DrawString(FontHandler.smallText, "LOCKED IN TRIAL", new Vector2(640-(FontHandler.smallText.MeasureString("LOCKED IN TRIAL").X/2), 170), textColour);
        }
        else
        {
            // Text is centred on x = 640 by subtracting half its measured width.
            float textPosition=640-(FontHandler.smallText.MeasureString(previews[displayLevelNumber].levelName).X/2);
            sb.DrawString(FontHandler.smallText, previews[displayLevelNumber].levelName, new Vector2(textPosition, 170), textColour);
        }
        // A positive hi score in the current mode is shown; otherwise the panel shows that level's
        // target score.
        if(SaveGameHandler.gameData.getHiScore(FieldOfView.FieldOfViewHandler.isMastermind, displayLevelNumber)>0)
        {
            sb.DrawString(FontHandler.smallText, "Hi Score:", new Vector2(435, 225), textColour);
            DigitPainter.drawNumber(sb, new Point(810, 220), SaveGameHandler.gameData.getHiScore(FieldOfView.FieldOfViewHandler.isMastermind, displayLevelNumber), textColour);
        }
        else
        {
            sb.DrawString(FontHandler.smallText, "Target:", new Vector2(460, 225), textColour);
            DigitPainter.drawNumber(sb, new Point(810, 220), getTargetForLevel(displayLevelNumber), textColour);
        }
    }

    public static int getTargetForLevel(int level)
    {
        // Mastermind mode uses its own threshold, which for most levels is lower than the normal
        // one.
        if(FieldOfView.FieldOfViewHandler.isMastermind)
            return previews[level].minMastermindScore;
        return previews[level].minimumScore;
    }
    /// <summary>
    /// Hides the panel at once, unlike setActivePreview(-1), which fades it out.
    /// </summary>
    public static void removeLevelDisplay()
    {
        displayAlpha=0;
        displayAlphaDelta=0;
    }

    public static string getLevelName(int level)
    {
        return previews[level].levelName;
    }

    /// <summary>
    /// Sets up the scene, name and both score thresholds for one index; indexes outside 0 to 7 get
    /// no scene setup.
    /// </summary>
    static void makePreviewForIndex(int levelNumber, LevelPreview preview)
    {
        switch(levelNumber)
        {
            case 0:
                preview.setBackground(new LevelBackgrounds.SpaceBackground());
                preview.addObject(new LevelObjects.Asteroid(new Point(200, 90), 2, new Vector2(-0.000001f, 0)));
                preview.addObject(new LevelObjects.SpikeBallCircular(new Point(90, 240), 20, 10, -1.8f));
                preview.addObject(new LevelObjects.SpikeBallCircular(new Point(200, 240), 40, 10, 1.8f));
                preview.levelName="Central Nebula";
                preview.minimumScore=100000;
                preview.minMastermindScore=100000;
                break;
            case 1:
                preview.setBackground(new LevelBackgrounds.WormholeBackground(false));
                preview.addObject(new LevelObjects.TrebleClef(new Point(60, 30), "trebleclef", 0));
                preview.addObject(new LevelObjects.TrailBall(new Point(230, 110), 10, 1, -0.1f, 70));
                preview.addObject(new LevelObjects.TrailBall(new Point(230, 230), 10, 0, 0.1f, 50));
                preview.levelName="Wacky Wormhole";
                preview.minimumScore=190000;
                preview.minMastermindScore=150000;
                break;
            case 2:
                preview.setBackground(new LevelBackgrounds.LavaBackground(true));
                // Each timed orb is linked to the firehorn created just before it, so hornRef is
                // reassigned for the second pair.
                LevelObjects.Firehorn hornRef=new LevelObjects.Firehorn(true);
                preview.addObject(hornRef);
                preview.addObject(new LevelObjects.FireHornTimedOrb(new Point(60, 90), (float)Math.PI*1.5f, hornRef, true));
                hornRef=new LevelObjects.Firehorn(true);
                preview.addObject(hornRef);
                preview.addObject(new LevelObjects.FireHornTimedOrb(new Point(230, 230), (float)Math.PI*0.5f, hornRef, true));
                preview.levelName="Cooked-n-Chilled Nebula";
                preview.minimumScore=280000;
                preview.minMastermindScore=200000;
                break;
            case 3:
                preview.setBackground(new LevelBackgrounds.DayNightBackground(false, true));
                preview.addObject(new LevelObjects.BalanceBoard(new Point(130, 100), 20));
                for(int i=0; i<3; ++i)
                    preview.addObject(new LevelObjects.ShinyXBlock(new Point(130+(50*i), 240), LevelObjects.ShinyXBlockArrowType.NONE));
                preview.levelName="Bright Night Nebula";
                preview.minimumScore=340000;
                preview.minMastermindScore=230000;
                break;
            case 4:
                preview.setBackground(new LevelBackgrounds.NeonBackground());
                preview.addObject(new LevelObjects.NeonSwordSpin(new Point(130, 200), false, false, 0));
                preview.levelName="Nasty Neon Nebula";
                preview.minimumScore=340000;
                preview.minMastermindScore=240000;
                break;
            case 5:
                preview.setBackground(new LevelBackgrounds.GearsBackground());
                LevelObjects.GearBase gearRef=new LevelObjects.GearLittleWood(new Point(120, 110), 0.5f, -0.025f);
                preview.addObject(gearRef);
                // The second gear is built with the first gear as an argument.
                gearRef=new LevelObjects.GearLittleWood(new Point(200, 210), 0.9f, gearRef);
                preview.addObject(gearRef);
                preview.levelName="Geary Gateway Nebula";
                preview.minimumScore=360000;
                preview.minMastermindScore=270000;
                break;
            case 6:
                preview.setBackground(new LevelBackgrounds.RetroBackground());
                preview.addObject(new LevelObjects.RetroAsteroidCircular(new Point(170, 220), new Vector2(15, 0), 0.01f, true));
                for(int i=0; i<2; ++i)
                    preview.addObject(new LevelObjects.RetroConstuctionBlock(new Point(50+(150*i), 30), 0, 1, 0));
                preview.levelName="Retro Relics Nebula";
                preview.minimumScore=360000;
                preview.minMastermindScore=270000;
                break;
            case 7:
                preview.setBackground(new LevelBackgrounds.Base51Background(LevelBackgrounds.Base51Background.ScreenID.PREVIEW));
                LevelObjects.ElecBulbRotation elecBulb1=new LevelObjects.ElecBulbRotation(new Vector2(60, 130), 10, 0.05f, 10);
                LevelObjects.ElecBulbRotation elecBulb2=new LevelObjects.ElecBulbRotation(new Vector2(260, 200), 10, -0.05f, 40);
                preview.addObject(elecBulb1);
                preview.addObject(elecBulb2);
                // The bolt is built from both bulbs, so they must exist before it.
                preview.addObject(new LevelObjects.ElecBulbBolt(elecBulb1, elecBulb2, 0));
                preview.levelName="Base-51";
                preview.minimumScore=279999;
                preview.minMastermindScore=200000;
                break;
        }
        // The overlay is added after the scene objects for index 3.
        if(levelNumber==3)
            preview.addObject(new FieldOfView.TrialBlockOverlay());
    }
}
