/*
 * Loads each texture named in a fixed list through the content pipeline once, then hands them out
 * by name. LoadAllContent must run before any GetSprite call. Drawing code such as the gears
 * background asks for textures every frame, and each request is then only a dictionary read, not a
 * content load. The list is both the set of asset paths to load and the set of keys callers must
 * pass, so a sprite can be fetched only after its exact name is added to the list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SpaceTennis
{
    /// <summary>
    /// Static, so the whole program shares one table. Names with a slash, such as
    /// "background/gears-bg1", are asset paths into subfolders under the content manager's root
    /// directory, and the slash stays part of the key.
    /// </summary>
    public static class WorldSpriteHashtable
    {
        //--ADD COMPONENTS HERE--
        static string[] allSprites = {  "whitepixel", "ship-base", "ship-cockpit", "ship-engineparticle", "firebreathparticle", "ship-respawndot", 
                                        "ship-respawnglow",
                                     
                                        "button-a", "button-b", "button-x", "button-lt", "button-rt", "button-start",

                                        "galratec", "galratecglow", "galratectrail",
                                        "healthdot",
                                    
                                        "asteroid", "asteroidparticle", "blueblock", "finishline", "spikeball", 
                                        "spikeball2", "sun", "sunglow",
                                        "enemyship",
                                    
                                        "bullethellglow", "bullethellorb", "gunturret",

                                        "healthheart", "healthheart2", "healthheartglow",

                                        "shield-orb", "shield-whitesquare", "shield-glow", "shield-turnon", 
                                        "shield-meter-glow", "shield-meter-glowside",

                                        "missedgalratecx", "missedgalratecxglow",

                                        "impactoverlay",

                                        "galratectimershadow",

                                        "healthdotindicator", "healthdotindicatorglow",

                                        "ant1","ant2","ant3","antglass","antglassshard",

                                        "cannon", "cannon2",

                                        "fruit-apple", "fruit-orange", "fruit-melon", 

                                        "alienfrog-back", "alienfrog-front", "alienfrog-tongue","alienfrog-claw",

                                        "paperplane",

                                        "trailball",

                                        "killerwhale","killerwhaletoilet", "fanblade", "fanrotor", "wallspike",

                                        "dinnerfork", "broccoli",

                                        "rockinghorse",

                                        "balloon", "balloon-pop", "balloon-liteblue", "balloon-green", "balloon-red",

                                        "piggybankbronze", "piggybankover", "piggybanksilver", "piggybankunder",

                                        "cannonred", "smileybomb", "scissorsover","scissorsunder",

                                        "babybottle", "babybottlelaser", 

                                        "toaster-handle", "toaster-over","toaster-toast","toaster-under",

                                        "phone", "phonerotary", "phonerotarytop", "phonelinecorner", "phonesignal",

                                        "trebleclef", "trebleclef2a", "trebleclef2b", "trebleclef3a",

                                        "broom",

                                        "clothes-boardies", "clothes-pants", "clothes-peg", "clothes-singlet", "clothes-tshirt", "clothes-undies",

                                        "faceblock",

                                        "ataricarbase", "ataricarwheel1","ataricarwheel2",

                                        "clock-face","clock-pendulum",

                                        "soccerball-base","soccerball-shine",

                                        "firehorn","firepillbox1","firepillbox2","fireblock1","fireblock2","firehornorb1",
                                        "firehornorb2","fireball1","fireball2","fireball3",

                                        "balanceboard","balanceboardnail",

                                        "shinyxblock2","shinyxblock2-stab",

                                        "rocketspikeball",

                                        "awardment1","awardment2","awardment3","awardment4","awardment5","awardmentbgcorner",

                                        "neon/bomb1","neon/bomb1-glow","neon/bomb2","neon/bomb2-glow","neon/bombblow","neon/bombblow-glow",
                                        "neon/sword","neon/sword-glow","neon/snake1","neon/snake1-glow","neon/snake2","neon/snake2-glow",
                                        "neon/snail1","neon/snail1-glow","neon/snail2","neon/snail2-glow",

                                        "retro/asteroid1","retro/asteroid2","retro/brick","retro/coin1","retro/coin2","retro/coin3",
                                        "retro/construction1","retro/constructionend","retro/shooter1","retro/shooter2",
                                        "retro/spacebee1", "retro/spacebee2", "retro/ufo", "retro/ufoshot", "retro/ufoshot2",

                                        "gears/bee",
                                        "gears/flower",
                                        "gears/pulleyg",
                                        "gears/pulleyweight",
                                        "gears/firehornorb3",
                                        "gears/bigwood",
                                        "gears/littlewood",
                                        "gears/pulleyweight2",
                                        "gears/metal",
                                        "gears/moss",
                                        "gears/purple",
                                        "gears/lava",
                                        "gears/fur",
                                        "gears/base51-big",
                                        "gears/base51-small",
                                        "gears/base51-light",

                                        "elec-orb","elec-bolt1","elec-bolt1-blur","elec-bolt2","elec-bolt2-blur",

                                        "base51/wave-soft", "base51/wave-hard1", "base51/wave-hard1-glow", "base51/bullet-soft", 
                                        "base51/bullet-hard1", "base51/bullet-hard1-glow", "base51/bullet-hard2", "base51/bullet-hard2-glow",
                                        "base51/carousel", "base51/carousel-spikes", "base51/dock-left", "base51/dock-right", "base51/dock-shadow",

                                        "digits/digit-edge", "digits/digit-edge-glow", "digits/digit-middle-glow", "digits/digit-middle",

                                        "background/starfield", "background/helpbg",
                                        "background/introbg-centre", "background/introbg-side",
                                        "background/space-starfield", "background/space-nebula1", "background/space-nebula2", 
                                        "background/space-nebula3", "background/space-star",
                                        "background/wormhole-cloudyness", "background/wormhole-grid",
                                        "background/wormhole-transitioner", "background/wormhole-tunnelshading",
                                        "background/wormhole-regularlighting",
                                        "background/volcanospire1", "background/volcanospire2", "background/volcanospire3",
                                        "background/volcanolavatexture","background/volcanosnowtexture",
                                        "background/sky-gradient","background/sky-sun", "background/sky-lensflare1", "background/sky-lensflare2", "background/sky-moon",
                                        "background/neon-tail",
                                        "background/retro-star1", "background/retro-star2",
                                        "background/gears-fg1","background/gears-fg2","background/gears-fg3","background/gears-fg4","background/gears-fg5",
                                        "background/gears-bg1","background/gears-bg2","background/gears-bg3","background/gears-bg4","background/gears-bg5",
                                        "background/gears-bg-a",
                                        "background/base51-base","background/base51-base2","background/base51-light","background/base51-lighter",

                                        "worldmap/leveldot", "worldmap/starfield", "worldmap/shipcockpit", "worldmap/shipbase",
                                        "worldmap/joiner", "worldmap/unlockbeam",

                                        "worldmap/previewmask",

                                        "fisheyemap",

                                        "dragonscales",

                                        "trialblock-preview",

                                        "brboxart",

                                        "mainmenu/anlogo","mainmenu/selectarrow","mainmenu/con_top_persp1","mainmenu/scangrid",
                                        "mainmenu/scangridscanner","mainmenu/bluebg","mainmenu/greybg","mainmenu/redcrest1","mainmenu/redbg",
                                        "mainmenu/greenbg", "mainmenu/welrerix1",

                                        "controllerquadrant","controllerquadrantglow",
                                        "controllerringunknown",

                                        "trailexample"};

        /// <summary>
        /// Keys use the default string comparer, so lookups are case-sensitive and must match a
        /// list entry exactly: "background/gears-bg3" is found but "Background/gears-bg3" is not.
        /// </summary>
        static Dictionary<string, Texture2D> spriteTable = new Dictionary<string, Texture2D>();

        /// <summary>
        /// Loads in list order. Entries go in through Add, so a name listed twice, or a second call
        /// of this method, throws on the repeated key. If an asset fails to load, Load throws and
        /// the loop stops, and only the names before it are left in the table.
        /// </summary>
        public static void LoadAllContent(ContentManager contentMan)
        {
            for (int i = 0; i < allSprites.Length; i++)
            {
                // The texture belongs to contentMan, and unloading that manager disposes it.
                Texture2D spr = contentMan.Load<Texture2D>(allSprites[i]);
                spriteTable.Add(allSprites[i], spr);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException when the id has no entry, either because it is not in the
        /// list or because LoadAllContent has not run yet. There is no fallback texture, and a null
        /// id throws ArgumentNullException.
        /// </summary>
        public static Texture2D GetSprite(string id)
        {
            return spriteTable[id];
        }
    }
}
