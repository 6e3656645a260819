// Stand-in for XNA 4 (Microsoft.Xna.Framework): the game frame. Game runs on a WinForms Form (its
// Window.Handle is the form's handle). Run() initializes (Initialize, which calls LoadContent), shows the
// form and ticks Update then Draw at a fixed 1/60 s until Exit(), then disposes the game and its form.
// RunOneFrame() initializes on its first call, then runs one such tick. GraphicsDeviceManager registers
// itself in Game.Services and creates the (draw-nothing) GraphicsDevice before Initialize.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Every Update and Draw gets a GameTime holding only ElapsedGameTime, always equal to
    /// TargetElapsedTime, whereas XNA's GameTime also carries TotalGameTime and IsRunningSlowly.
    /// </summary>
    public class GameTime
    {
        public GameTime(TimeSpan elapsedGameTime)
        {
            ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan ElapsedGameTime { get; set; }
    }

    public class GameServiceContainer : IServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type type, object provider)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }
            if (services.ContainsKey(type))
            {
                throw new ArgumentException("A service of this type is already present: " + type.FullName, "type");
            }
            services.Add(type, provider);
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }
            object service;
            return services.TryGetValue(serviceType, out service) ? service : null;
        }
    }

    public interface IGraphicsDeviceManager
    {
        bool BeginDraw();
        void CreateDevice();
        void EndDraw();
    }

    public class GraphicsDeviceManager : IGraphicsDeviceManager, IDisposable
    {
        public static readonly int DefaultBackBufferWidth = 800;
        public static readonly int DefaultBackBufferHeight = 480;

        private readonly Game game;

        public GraphicsDeviceManager(Game game)
        {
            if (game == null)
            {
                throw new ArgumentNullException("game");
            }
            if (game.Services.GetService(typeof(IGraphicsDeviceManager)) != null)
            {
                throw new ArgumentException("The game already has a graphics device manager.", "game");
            }
            this.game = game;
            // The manager is registered only as IGraphicsDeviceManager; XNA's
            // GraphicsDeviceManager also adds itself to the services as IGraphicsDeviceService.
            game.Services.AddService(typeof(IGraphicsDeviceManager), this);
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        /// <summary>Creates the device (once) and sizes the game's form.</summary>
        public void CreateDevice()
        {
            if (GraphicsDevice == null)
            {
                GraphicsDevice = new GraphicsDevice(GraphicsAdapter.DefaultAdapter);
            }
            ApplyChanges();
        }

        /// <summary>Sizes the game's form to the default back buffer size.</summary>
        private void ApplyChanges()
        {
            Form form = game.Form;
            if (form.IsDisposed)
            {
                return;
            }
            // The form always gets the 800 by 480 defaults, whereas XNA sizes the back buffer and
            // window from PreferredBackBufferWidth and PreferredBackBufferHeight, which this stub
            // does not have.
            form.ClientSize = new System.Drawing.Size(DefaultBackBufferWidth, DefaultBackBufferHeight);
        }

        public bool BeginDraw()
        {
            return GraphicsDevice != null && !GraphicsDevice.IsDisposed;
        }

        /// <summary>
        /// Presents nothing, whereas XNA's EndDraw presents the back buffer to the window.
        /// </summary>
        public void EndDraw()
        {
        }

        public void Dispose()
        {
            if (GraphicsDevice != null)
            {
                GraphicsDevice.Dispose();
            }
        }
    }

    public class GameWindow
    {
        private readonly Form form;

        internal GameWindow(Form form)
        {
            this.form = form;
        }

        /// <summary>The handle of the game's Form (Control.FromHandle gives the Form back).</summary>
        public IntPtr Handle { get { return form.Handle; } }
    }

    public class Game : IDisposable
    {
        private readonly GameForm form;
        private readonly GameWindow window;
        private readonly GameServiceContainer services;

        private bool started;
        private bool running;
        private bool exitRequested;
        private bool disposed;
        private bool mouseVisible;
        private bool cursorHidden;

        public Game()
        {
            services = new GameServiceContainer();
            Content = new ContentManager(services);
            form = new GameForm();
            form.Text = GetDefaultTitle();
            form.FormClosing += (sender, e) => Exit();
            form.Deactivate += (sender, e) => Input.Keyboard.ReleaseAll();
            window = new GameWindow(form);
            TargetElapsedTime = TimeSpan.FromTicks(166667);
        }

        public GameWindow Window { get { return window; } }
        public GameServiceContainer Services { get { return services; } }
        public ContentManager Content { get; set; }

        /// <summary>The fixed time of one tick (1/60 s).</summary>
        public TimeSpan TargetElapsedTime { get; set; }

        /// <summary>True from the start of the game until Exit().</summary>
        public bool IsActive { get { return started && !exitRequested && !disposed; } }

        public bool IsMouseVisible
        {
            get
            {
                return mouseVisible;
            }
            set
            {
                mouseVisible = value;
                ApplyMouseVisibility();
            }
        }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                GraphicsDeviceManager service = services.GetService(typeof(IGraphicsDeviceManager)) as GraphicsDeviceManager;
                if (service == null)
                {
                    throw new InvalidOperationException("No Graphics Device Service");
                }
                return service.GraphicsDevice;
            }
        }

        internal Form Form { get { return form; } }

        /// <summary>Shows the form and ticks at a fixed 1/60 s until Exit() (or the form is closed), then disposes the game.</summary>
        public void Run()
        {
            if (running)
            {
                throw new InvalidOperationException("Run cannot be called while the game is running.");
            }
            running = true;
            try
            {
                StartGame();
                if (!exitRequested)
                {
                    form.Show();
                    ApplyMouseVisibility();
                }
                Stopwatch clock = Stopwatch.StartNew();
                TimeSpan nextTick = TimeSpan.Zero;
                while (!exitRequested)
                {
                    Application.DoEvents();
                    if (exitRequested)
                    {
                        break;
                    }
                    TimeSpan now = clock.Elapsed;
                    if (now >= nextTick)
                    {
                        // Each due tick runs both Update and Draw, so after a hitch the missed
                        // ticks run back to back with a Draw each; XNA's fixed-step loop instead
                        // repeats Update and skips Draw while catching up, and sets
                        // IsRunningSlowly.
                        Tick();
                        nextTick += TargetElapsedTime;
                        if (now - nextTick > TimeSpan.FromTicks(TargetElapsedTime.Ticks * 10))
                        {
                            // Far behind (a long load): do not race through the missed ticks.
                            nextTick = now;
                        }
                    }
                    else
                    {
                        Thread.Sleep(1);
                    }
                }
            }
            finally
            {
                running = false;
            }
            Dispose();
        }

        /// <summary>Initializes on the first call; then runs one Update and Draw with a 1/60 s GameTime.</summary>
        public void RunOneFrame()
        {
            StartGame();
            if (exitRequested || disposed)
            {
                return;
            }
            if (form.Visible)
            {
                Application.DoEvents();
            }
            Tick();
        }

        /// <summary>Ends the game: Run() stops ticking and returns.</summary>
        public void Exit()
        {
            if (exitRequested)
            {
                return;
            }
            // Only a flag is set, so the form stays open until the game is disposed, whereas XNA's
            // Exit closes the window.
            exitRequested = true;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            Dispose(true);
            disposed = true;
            GC.SuppressFinalize(this);
        }

        protected virtual void Initialize()
        {
            GraphicsDeviceManager service = services.GetService(typeof(IGraphicsDeviceManager)) as GraphicsDeviceManager;
            if (service != null && service.GraphicsDevice != null)
            {
                LoadContent();
            }
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (started)
                {
                    UnloadContent();
                }
                IDisposable graphics = services.GetService(typeof(IGraphicsDeviceManager)) as IDisposable;
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                if (cursorHidden)
                {
                    Cursor.Show();
                    cursorHidden = false;
                }
                if (!form.IsDisposed)
                {
                    form.Dispose();
                }
            }
        }

        private void StartGame()
        {
            if (started)
            {
                return;
            }
            started = true;
            IGraphicsDeviceManager graphics = (IGraphicsDeviceManager)services.GetService(typeof(IGraphicsDeviceManager));
            if (graphics != null)
            {
                graphics.CreateDevice();
            }
            Initialize();
        }

        private void Tick()
        {
            GameTime gameTime = new GameTime(TargetElapsedTime);
            Update(gameTime);
            if (exitRequested)
            {
                return;
            }
            IGraphicsDeviceManager graphics = (IGraphicsDeviceManager)services.GetService(typeof(IGraphicsDeviceManager));
            if (graphics == null || graphics.BeginDraw())
            {
                Draw(gameTime);
                if (graphics != null)
                {
                    graphics.EndDraw();
                }
            }
        }

        private void ApplyMouseVisibility()
        {
            if (!form.Visible || form.IsDisposed)
            {
                return;
            }
            if (!mouseVisible && !cursorHidden)
            {
                Cursor.Hide();
                cursorHidden = true;
            }
            else if (mouseVisible && cursorHidden)
            {
                Cursor.Show();
                cursorHidden = false;
            }
        }

        private static string GetDefaultTitle()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            return entry != null ? entry.GetName().Name : "Game";
        }
    }
}
