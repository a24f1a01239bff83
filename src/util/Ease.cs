/*
 * Composable easing curve that can also run itself as a Stepper. Each shaping method wraps the
 * current function in a new lambda, so calls apply in order and compose, while bounce and through
 * replace the function outright and discard earlier shaping. Once registered through autoRun, step
 * advances frame by frameSpeed times Entity.PlaySpeed and passes the curve's value to run. Then,
 * depending on the stop mode, it ends, restarts or carries on. chain links eases so the next one
 * starts from this one's end callback.
 */
using SharedProject1.effect;
using SharedProject1.entity;
using System;

namespace SharedProject1.util
{
    class Ease : Stepper
    {
        private enum StopState
        {
            Through, Repeat, Remove
        }

        private delegate bool BFunc(float input);
        private delegate float Func(float input);
        /// <summary>
        /// Defaults: an identity curve that ends once frame reaches 1, so at speed 1 an unshaped
        /// ease finishes on its first step.
        /// </summary>
        private Func func = t => t;
        private BFunc end = t => t >= 1f;

        public delegate void Run(float value);
        public Run run = v => { };
        public delegate void VFunc();
        private VFunc onEnd = () => { };

        private bool killFlag = false;

        private float frame = 0f;
        private float frameSpeed = 1f;

        private StopState state = StopState.Through;

        public Ease() { }

        public Ease quad() {
            // The new lambda captures the local copy, not the field; reading this.func would make
            // it call itself. quad and easeIn produce the same square curve.
            Func oldFunc = (Func)func.Clone();
            this.func = t => oldFunc(t) * oldFunc(t);
            return this;
        }
        public Ease reverse() {
            Func oldFunc = (Func)func.Clone();
            this.func = t => oldFunc(1f - t);
            return this;
        }
        public Ease easeIn() {
            Func oldFunc = (Func)func.Clone();
            this.func = t => oldFunc(t) * oldFunc(t);
            return this;
        }
        public Ease easeOut() {
            Func oldFunc = (Func)func.Clone();
            // t(2 - t): 0.5 maps to 0.75.
            this.func = t => oldFunc(t) * (2f - oldFunc(t));
            return this;
        }
        public Ease easeInOut() {
            Func oldFunc = (Func)func.Clone();
            // Smoothstep 3t² - 2t³: 0.5 maps to 0.5, with zero slope at both ends.
            this.func = t => oldFunc(t) * oldFunc(t) * (3f - 2f * oldFunc(t));
            return this;
        }
        public Ease back() {
            Func oldFunc = (Func)func.Clone();
            // Dips below zero before rising: 0.5 maps to about -0.088, and 1 maps to 1.
            this.func = t => oldFunc(t) * oldFunc(t) * (2.70158f * oldFunc(t) - 1.70158f);
            return this;
        }
        public Ease bounce()
        {
            // Four parabolic arcs that each reach 1 where one meets the next; 4/11 and 8/11 both
            // give 1. The input is raw t, not the earlier curve.
            this.func = t => t < (4 / 11.0) ? (121 * t * t) / 16f
                : t < (8 / 11.0) ? 7.5625f * (t - 6 / 11f) * (t - 6 / 11f) + 0.75f
                : t < (10 / 11.0) ? 7.5625f * (t - 9 / 11f) * (t - 9 / 11f) + 0.9375f
                : 7.5625f * (t - 10.5f / 11f) * (t - 10.5f / 11f) + 0.984375f;
            return this;
        }
        public Ease softBack() {
            Func oldFunc = (Func)func.Clone();
            // t²(2t - 1): 0.5 maps to 0, and 0.25 maps to -0.03125.
            this.func = t => oldFunc(t) * oldFunc(t) * (2f * oldFunc(t) - 1f);
            return this;
        }

        public Ease through(float vs, float vf) {
            // A parabola with start slope vs joins, at T, the line of slope vf that reaches 1 at t
            // = 1; value and slope match at T. vf must differ from 1 and from vs. Example: vs 0
            // and vf 2 give a = 1 and T = 1, so the curve is t² up to 1.
            float a = (vf - vs) * (vf - vs) / 4f / (vf - 1f);
            float b = vs;
            float c = vf;
            float d = 1f - vf;
            float T = 2f * (vf - 1) / (vf - vs);
            this.func = t => t < T ? a * t * t + b * t
                : c * t + d;
            return this;
        }

        public Ease rot() {
            Func oldFunc = (Func)func.Clone();
            // Point-mirrors the curve about (0.5, 0.5), turning an ease-in into an ease-out.
            this.func = t => 1f - oldFunc(1f - t);
            return this;
        }
        public Ease rotCat() {
            Func oldFunc = (Func)func.Clone();
            // Runs the curve at double speed over the first half, scaled to 0..0.5, then the
            // mirrored curve over the second half.
            this.func = t => t < 0.5f ? oldFunc(t * 2f) / 2f : 1f - oldFunc(2f - t * 2f) / 2f;
            return this;
        }

        public Ease inputRange(float min, float max) {
            Func oldFunc = (Func)func.Clone();
            this.func = t => oldFunc((t - min) / (max - min));
            // Also moves the end test to max, so inputRange(0, 60) at speed 1 ends on the 60th
            // step.
            this.end = t => t >= max;
            return this;
        }
        public Ease outputRange(float min, float max) {
            Func oldFunc = (Func)func.Clone();
            this.func = t => oldFunc(t) * (max - min) + min;
            return this;
        }
        public Ease inputClamp() {
            Func oldFunc = (Func)func.Clone();
            this.func = t => oldFunc(t < 0 ? 0 : t > 1 ? 1 : t);
            return this;
        }

        public Ease setOnEnd(VFunc f) {
            this.onEnd = f;
            return this;
        }

        public float value(float t) {
            return func(t);
        }
        
        public Ease autoRun(Run run) {
            this.run = run;
            Game1.Instance.addStepper(this);
            return this;
        }

        public Ease autoRemove() {
            this.state = StopState.Remove;
            return this;
        }
        public Ease autoRepeat() {
            this.state = StopState.Repeat;
            return this;
        }
        public Ease reverseRun() {
            
            // An ease that was killed, or has already ended in Remove mode, is registered again
            // before it runs backwards.
            if (killFlag || (this.state == StopState.Remove && end(frame))) {
                killFlag = false;
                Game1.Instance.addStepper(this);
            }

            this.frameSpeed *= -1;
            // The end test becomes reaching 0, replacing any earlier one, such as the one set by
            // inputRange.
            this.end = t => t <= 0f;
            return this;
        }

        public Ease chain(Ease next, Run run) {
            this.autoRemove();
            // The next ease is registered only when this one ends; returning it lets further chain
            // calls continue from it.
            this.setOnEnd(() => { next.autoRun(run); });
            return next;
        }
        public Ease[] chain(Ease[] next, Run[] run) {
            this.autoRemove();
            // run needs at least as many entries as next.
            this.setOnEnd(() => { for (int i = 0; i < next.Length; i++) { next[i].autoRun(run[i]); } });
            return next;
        }
        public void kill() {
            // Takes effect on the next step, which still advances frame and calls run once before
            // onEnd.
            this.killFlag = true;
        }
        public void reset() {
            this.frame = 0f;
        }
        public bool isEnd() {
            return end(frame);
        }


        public bool step()
        {
            // run is called every step before any end check, so the final value is delivered too.
            frame += frameSpeed * Entity.PlaySpeed;

            run(value(frame));
            
            if (killFlag) {
                this.onEnd();
                return true;
            }

            switch (state) {
            case StopState.Remove: 
                    // In Remove mode, step returns true on reaching the end, after onEnd has run.
                    if (end(frame)) {
                            this.onEnd(); return true;
                    } else return false;
            case StopState.Repeat: 
                    if (end(frame)) {
                            this.onEnd();
                            // Restarts at 0, dropping any overshoot past the end.
                            frame = 0f;
                    }
                    return false;
            case StopState.Through:
                    // Through mode never ends by itself; only kill stops it.
                    return false;
            }
            return false;
        }
       
    }
}
